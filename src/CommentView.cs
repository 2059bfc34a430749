/*
 * Fills the three comment panels (feel, review, improve) with localized strings, font sizes and
 * fonts read from MLManager each time the component is enabled, and switches which panel is
 * visible. Titles and content go through two wrappers that share SetMultiTextProperty for text and
 * size, then apply their own font. Titles also get a line spacing. The Show methods call
 * CloseAllCommentPanel first, so at most one of the three panels is left active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityMyMultiLanguage;

public class CommentView : MonoBehaviour
{
    [SerializeField]
    private GameObject _objCommentFeel;
    [SerializeField]
    private GameObject _objCommentReview;
    [SerializeField]
    private GameObject _objCommentImprove;

    [SerializeField]
    private Text _textTitleIsFun;
    [SerializeField]
    private Text _textTitleOpnion;
    [SerializeField]
    private Text _textTitleStoreComment;

    [SerializeField]
    private Text _textFun;
    [SerializeField]
    private Text _textOrdinary;
    [SerializeField]
    private Text _textBoring;
    [SerializeField]
    private Text _textToOpnion;
    [SerializeField]
    private Text _textToComment;
    [SerializeField]
    private Text _textBackToGame1;
    [SerializeField]
    private Text _textBackToGame2;

    /// <summary>
    /// Runs on every activation, not only the first, so a language chosen while the view was hidden
    /// appears the next time it opens.
    /// </summary>
    void OnEnable()
    {
        RefreshAllMultiLanguageText();
    }

    public void RefreshAllMultiLanguageText()
    {
        MLTexts mLTexts = MLManager.Texts;
        MLFonts mLFonts = MLManager.Fonts;

        // Each size argument is a string from the text table and must parse as an integer. Both
        // back-to-game buttons reuse one string but take the size of the panel they sit in.
        SetMultiTextPropertyTitle(_textTitleIsFun, mLTexts.COMMENT_TITLE_IS_FUN, mLTexts.PANEL_COMMENT_FEEL_TITLE_SIZE);
        SetMultiTextPropertyTitle(_textTitleOpnion, mLTexts.COMMENT_TITLE_OPNION, mLTexts.PANEL_COMMENT_IMPROVE_TITLE_SIZE);
        SetMultiTextPropertyTitle(_textTitleStoreComment, mLTexts.COMMENT_TITLE_TO_STORE_COMMENT, mLTexts.PANEL_COMMENT_REVIEW_TITLE_SIZE);

        SetMultiTextPropertyContent(_textFun, mLTexts.COMMENT_FUN, mLTexts.PANEL_COMMENT_FEEL_CONTENT_SIZE);
        SetMultiTextPropertyContent(_textOrdinary, mLTexts.COMMENT_ORDINARY, mLTexts.PANEL_COMMENT_FEEL_CONTENT_SIZE);
        SetMultiTextPropertyContent(_textBoring, mLTexts.COMMENT_BORING, mLTexts.PANEL_COMMENT_FEEL_CONTENT_SIZE);
        SetMultiTextPropertyContent(_textToComment, mLTexts.COMMENT_TO_COMMENT, mLTexts.PANEL_COMMENT_REVIEW_CONTENT_SIZE);
        SetMultiTextPropertyContent(_textBackToGame1, mLTexts.COMMENT_BACK_TO_GAME, mLTexts.PANEL_COMMENT_REVIEW_CONTENT_SIZE);
        SetMultiTextPropertyContent(_textToOpnion, mLTexts.COMMENT_TO_OPNION, mLTexts.PANEL_COMMENT_IMPROVE_CONTENT_SIZE);
        SetMultiTextPropertyContent(_textBackToGame2, mLTexts.COMMENT_BACK_TO_GAME, mLTexts.PANEL_COMMENT_IMPROVE_CONTENT_SIZE);
    }

    void SetMultiTextPropertyTitle(Text target, string text, string fontSize)
    {
        SetMultiTextProperty(target, text, fontSize);
        target.font = MLManager.Fonts.GetFont(MLManager.Fonts.PANEL_COMMENT_TITLE_FONT);
        // float.Parse follows the current culture, so a table value such as 1.2 must use the
        // decimal separator that culture expects, or a FormatException is thrown.
        target.lineSpacing = float.Parse(MLManager.Texts.PANEL_COMMENT_TITLE_LINE_HEIGHT);
    }
    void SetMultiTextPropertyContent(Text target, string text, string fontSize)
    {
        SetMultiTextProperty(target, text, fontSize);
        target.font = MLManager.Fonts.GetFont(MLManager.Fonts.PANEL_COMMENT_CONTENT_FONT);
    }

    void SetMultiTextProperty(Text target, string text, string fontSize)
    {
        target.text = text;
        // int.Parse throws on an empty or non-numeric size string, and the exception ends the rest
        // of the refresh.
        target.fontSize = int.Parse(fontSize);
    }

    public void ShowCommentFeel()
    {
        CloseAllCommentPanel();
        _objCommentFeel.SetActive(true);
    }

    public void ShowCommentReview()
    {
        CloseAllCommentPanel();
        _objCommentReview.SetActive(true);
    }

    public void ShowCommentImprove()
    {
        CloseAllCommentPanel();
        _objCommentImprove.SetActive(true);
    }

    public void CloseAllCommentPanel()
    {
        _objCommentFeel.SetActive(false);
        _objCommentReview.SetActive(false);
        _objCommentImprove.SetActive(false);
    }
}
