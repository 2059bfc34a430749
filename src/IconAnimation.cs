/*
 * Plays a fly-in animation of icon copies, optionally followed by a counting number. StartAni
 * clones m_Icon up to m_IconCount times, scatters the clones randomly around m_StartPoint and
 * starts a small state machine. ChangeState swaps the method held in m_Update, which Update calls
 * each frame, so one state's logic runs at a time. Showing fades the group in, Moving pulls each
 * clone to the original icon and then shrinks it, TextChanging counts from start to target, and
 * End hides the group and clears m_Playing. Start must run before StartAni, because it creates the
 * clone list and caches the CanvasScaler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IconAnimation : MonoBehaviour
{
    public enum IconAniStateType
    {
        Stand,
        Showing,
        Moving,
        TextChanging,
        End,
    }
    /// <summary>
    /// Serves both as the template cloned for each flying copy and as the point the copies fly to.
    /// </summary>
    public Image m_Icon = null;
    public Text m_NumText = null;
    public CanvasGroup m_Content = null;
    public Canvas m_Canvas = null;
    private CanvasScaler m_CanvasScaler = null;

    public Vector2 m_StartPoint = new Vector2(0.0f, 0.0f);
    private Vector2 m_TargetPos = Vector2.zero;
    public float m_TargetScale = 0.0f;
    public float m_Range = 0.0f;
    public float m_SizeMin = 0.0f;
    public float m_SizeMax = 0.0f;
    public int m_IconCount = 0;
    public float m_MoveSpeed = 0.0f;
    public float m_ScaleSpeed = 0.0f;

    public bool m_Playing { get; private set; }

    /// <summary>
    /// Clones are kept and reused across plays.
    /// </summary>
    private List<Image> m_IconAnimas = null;
    /// <summary>
    /// Holds the current state's per-frame method; Stand is empty, so the idle state does nothing.
    /// </summary>
    private UnityEngine.Events.UnityAction m_Update = null;

    public float m_ShowTime = 0.0f;
    private float m_ShowTimeCurrent = 0.0f;
    public float m_ChangeTextTime = 0.0f;
    private float m_ChangeTextTimeCurrent = 0.0f;

    private CustomInteger m_StartNumber;
    private CustomInteger m_TargetNumber;

    void Start()
    {
        m_IconAnimas = new List<Image>();
        ChangeState(IconAniStateType.Stand);
        m_Playing = false;
        m_CanvasScaler = m_Canvas.GetComponent<CanvasScaler>();
    }

    public void SetAnimtionText(CustomInteger startNumber, CustomInteger targetNumber)
    {
        m_StartNumber = startNumber;
        m_TargetNumber = targetNumber;
    }

    public void StartAni()
    {
        m_Playing = true;
        // Only the shortfall is instantiated: with m_IconCount 10 and 6 clones already, 4 are
        // made. If the list already holds more, none are made, and every existing clone is still
        // used.
        int createCount = Mathf.Max(m_IconCount - m_IconAnimas.Count, 0);
        for (int i = 0; i < createCount; ++i)
        {
            Image img = Instantiate(m_Icon, m_Content.transform, false);
            m_IconAnimas.Add(img);
        }

        for (int i = 0; i < m_IconAnimas.Count; ++i)
        {
            Vector2 scale = new Vector2(1.0f, 1.0f);
            // The offset lies within m_Range of the start point; multiplying normalized by
            // magnitude gives back the same vector.
            Vector2 dir = Random.insideUnitCircle * m_Range;
            Vector2 pos = (dir.normalized * dir.magnitude);
            pos += m_StartPoint;

            // One random value is used for both axes, so each clone keeps its aspect ratio.
            scale.x = scale.y = RNGCryptoServiceProviderExtensions.NextFloat(m_SizeMin, m_SizeMax);
            m_IconAnimas[i].rectTransform.localPosition = pos;
            m_IconAnimas[i].rectTransform.localScale = scale;
            m_IconAnimas[i].gameObject.SetActive(true);
        }

        // Converts the icon's position relative to the main camera into canvas units, e.g. a
        // reference height of 1920 and an orthographic size of 5 give 1920 / 5 / 2 = 192 per world
        // unit.
        m_TargetPos = m_Icon.rectTransform.position - Camera.main.transform.localPosition;
        var scalerRate = m_CanvasScaler.referenceResolution.y / m_Canvas.worldCamera.orthographicSize / 2;
        m_TargetPos *= scalerRate;
        // The group starts transparent for the Showing fade and blocks raycasts while playing.
        m_Content.alpha = 0;
        m_Content.blocksRaycasts = true;

        // Both timers are reset so a replay starts each phase from zero.
        m_ShowTimeCurrent = 0.0f;
        m_ChangeTextTimeCurrent = 0.0f;

        ChangeState(IconAniStateType.Showing);
    }

    public void ForceEndAni()
    {
        // Jumps to End from any state. Timers and clone positions are left as they are until
        // StartAni resets them.
        ChangeState(IconAniStateType.End);
    }

    private void Update()
    {
        // m_Update is null until Start sets Stand.
        if (m_Update == null)
            return;
        m_Update();
    }


    private void ChangeState(IconAniStateType state)
    {
        switch (state)
        {
            case IconAniStateType.Stand:
                m_Update = Stand;
                break;
            case IconAniStateType.Showing:
                m_Update = Showing;
                break;
            case IconAniStateType.Moving:
                m_Update = Moving;
                break;
            case IconAniStateType.TextChanging:
                m_Update = TextChanging;
                break;
            case IconAniStateType.End:
                // End has no per-frame method: it resets visibility and input once, then idles in
                // Stand.
                m_Playing = false;
                m_Content.alpha = 0.0f;
                m_Content.blocksRaycasts = false;
                m_Update = Stand;
                break;
        }
    }

    private void Stand()
    {

    }

    private void Showing()
    {
        m_ShowTimeCurrent += Time.deltaTime;

        if (m_ShowTimeCurrent >= m_ShowTime)
        {
            m_Content.alpha = 1.0f;
            ChangeState(IconAniStateType.Moving);
            return;
        }

        // e.g. with m_ShowTime 0.5 and 0.2 s elapsed, the alpha is 0.4.
        float rate = m_ShowTimeCurrent / m_ShowTime;
        float alpha = Mathf.Lerp(0.0f, 1.0f, rate);
        m_Content.alpha = alpha;
    }

    private void Moving()
    {
        bool allPass = true;
        for (int i = 0; i < m_IconAnimas.Count; ++i)
        {
            float len = Vector2.Distance(m_IconAnimas[i].rectTransform.localPosition, m_TargetPos);
            // Using speed divided by remaining distance makes the step about m_MoveSpeed units per
            // frame, e.g. 20 / 200 = 0.1 gives a 20-unit step. Lerp clamps the ratio at 1, so when
            // less than one step remains the clone lands on the target.
            float ratioMove = m_MoveSpeed / len;
            float scaleLen = m_IconAnimas[i].rectTransform.localScale.x - m_TargetScale;
            float ratioScale = m_ScaleSpeed / scaleLen;
            // Each clone travels until it is within 0.1 of the target, then shrinks, then is
            // hidden. allPass stays true only if every clone reached the last branch this frame.
            if (len > 0.1f)
            {
                allPass = false;
                Vector2 pos = Vector2.Lerp(m_IconAnimas[i].rectTransform.localPosition, m_TargetPos, ratioMove);
                m_IconAnimas[i].rectTransform.localPosition = pos;
            }
            else if (scaleLen > 0.1f)
            {
                allPass = false;
                float scale = Mathf.Lerp(m_IconAnimas[i].rectTransform.localScale.x, m_TargetScale, ratioScale);
                Vector2 scaleVec = new Vector2(scale, scale);
                m_IconAnimas[i].rectTransform.localScale = scaleVec;
            }
            else
            {
                m_IconAnimas[i].gameObject.SetActive(false);
            }
        }

        if (allPass)
        {
            // Counting runs only when a text and both numbers were supplied through
            // SetAnimtionText; otherwise the animation ends after the flight.
            if (m_NumText && m_StartNumber != null && m_TargetNumber != null)
            {
                ChangeState(IconAniStateType.TextChanging);
            }
            else
            {
                ChangeState(IconAniStateType.End);
            }
        }
    }

    private void TextChanging()
    {
        m_ChangeTextTimeCurrent += Time.deltaTime;

        if (m_ChangeTextTimeCurrent >= m_ChangeTextTime)
        {
            // The final frame writes the exact target, so the interpolated int never decides the
            // last value shown.
            m_NumText.text = m_TargetNumber.ToString();
            ChangeState(IconAniStateType.End);
            return;
        }

        float rate = m_ChangeTextTimeCurrent / m_ChangeTextTime;
        // e.g. counting from 100 to 300 at rate 0.25 shows 150.
        CustomInteger num = (CustomInteger)(int)Mathf.Lerp((int)m_StartNumber, (int)m_TargetNumber, rate);
        m_NumText.text = num.ToString();
    }
}
