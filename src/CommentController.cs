/*
 * Runs the rating prompt: showing it activates the object on the feel panel, a positive answer
 * moves to the review panel and a negative one to the improve panel. Either "yes" opens a web page
 * and then closes. Closing hides all panels and the object, then notifies the game manager unless
 * the debug flag is set.
 */
using UnityEngine;

[RequireComponent(typeof(CommentView))]
public class CommentController : MonoBehaviour
{
    private CommentView _commentView;

    private bool _IsDebug = false;

    private void Awake()
    {
        _commentView = GetComponent<CommentView>();
    }

    public void SetCommentDebug()
    {
        _IsDebug = true;
    }

    public void OnButtonShowComment_Click()
    {
        gameObject.SetActive(true);
        _commentView.ShowCommentFeel();
    }

    public void OnButtonHappy_Click()
    {
        _commentView.ShowCommentReview();
    }

    public void OnButtonOrdinaryNotGood_Click()
    {
        _commentView.ShowCommentImprove();
    }

    public void OnButtonReviewYes_Click()
    {
        Debug.Log("-> Go to review page !");
        Application.OpenURL("market://details?id=com.app.unstoppableballz");
        OnButtonCloseComment_Click();
    }

    public void OnButtonImproveYes_Click()
    {
        Debug.Log("-> Go to improve page !");
        Application.OpenURL("https://feedback.example/form");
        OnButtonCloseComment_Click();
    }

    public void OnButtonCloseComment_Click()
    {
        _commentView.CloseAllCommentPanel();
        gameObject.SetActive(false);

        if (_IsDebug == false)
        {
            GameMediator.GameManager.OnReviewClose();
        }

        // Cleared on every close, so SetCommentDebug affects only the next closing.
        _IsDebug = false;
    }
}
