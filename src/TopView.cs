/*
 * Drives the top page and its settings panel. Each public method takes a value decided elsewhere
 * and pushes it into one serialized UI element: a switch, button, text, animator or power-up item
 * view. The view keeps no game state of its own. Only two methods look anything up: the settings
 * toggle reads the animator's current Active integer, and the ball count refresh reads
 * SaveManager. Callers must refresh each element themselves whenever the underlying value changes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopView : MonoBehaviour
{
    [SerializeField] private Animator _animatorPanelSettings;
    [SerializeField] private Animator _animatorTopPage;

    [SerializeField] private ButtonSwitch _switchButtonIsAudio;

    [SerializeField] private Button _buttonRestore;

    [SerializeField] private ButtonSwitch _switchButtonIsTaptic;

    [SerializeField] private ButtonSwitch _switchButtonIsTaptic2;
    [SerializeField] private Button _buttonBuyNoAds;

    [SerializeField] private ButtonRemain _buttonRemainPlayerPoints;

    [SerializeField] private PowerUpItemView _powerUpItemBallPower;

    [SerializeField] private PowerUpItemView _powerUpItemBallCount;


    [SerializeField] private PowerUpItemView _powerUpItemBallSpeed;

    [SerializeField] private PowerUpItemView _powerUpItemOfflineBonus;
    [SerializeField] private Text _TextBallCount;

    [SerializeField] private Button _buttonDebug;

    private void Awake()
    {
        // Runs the debug button refresh on wake, so the debug button starts hidden.
        RefreshButtonDebug(true);
    }


    public void RefreshIsAudioSE(bool state)
    {
        _switchButtonIsAudio.SetButtonSwitch(state);
    }

    public void RefreshIsTaptic(bool state)
    {
        _switchButtonIsTaptic.SetButtonSwitch(state);
    }

    /// <summary>
    /// Toggles the panel through the animator's Active integer, where -1 means closed and 0 means
    /// open. A closed panel opens, and an open one closes. Any call with isForceHide true closes it
    /// whatever its state.
    /// </summary>
    public void ShowHidePanelSettings(bool isForceHide = false)
    {
        if (!isForceHide && _animatorPanelSettings.GetInteger("Active") == -1)
            _animatorPanelSettings.SetInteger("Active", 0);
        else
            _animatorPanelSettings.SetInteger("Active", -1);
    }

    public void RefreshButtonNoAds(bool state)
    {
        // A true state (already owned) hides the No Ads purchase button, and false shows it.
        _buttonBuyNoAds.gameObject.SetActive(!state);
    }

    public void RefreshPresentPlayerPoints(TimeSpan timeSpan)
    {
        // The newline separator is handed to the remain button to use in its countdown text.
        _buttonRemainPlayerPoints.RefreshTextPresentRemain(timeSpan, "\n");
    }

    public void RefreshPresentPlayerPoints(bool state)
    {
        _buttonRemainPlayerPoints.RefreshButtonPresent(state);
    }

    public void RefreshPowerItemBallPower(bool isNotActive, float customValue, int level, CustomInteger cost)
    {
        // Power and count values use default float formatting, with no percent sign.
        _powerUpItemBallPower.Refresh(isNotActive, customValue.ToString(),
            level, cost);
    }

    public void RefreshPowerItemBallCount(bool isNotActive, float customValue, int level, CustomInteger cost)
    {
        _powerUpItemBallCount.Refresh(isNotActive, customValue.ToString(), level, cost);
    }

    public void RefreshPowerItemBallSpeed(bool isNotActive, float customValue, int level, CustomInteger cost)
    {
        // Scales a fraction to a percent before formatting, so 0.125 becomes 12.5 and shows as
        // 12.5%. The escaped % in the format is a literal character, so the format does not
        // multiply by 100 a second time.
        customValue *= 100;
        _powerUpItemBallSpeed.Refresh(isNotActive, customValue.ToString("0.##\\%"),
            level, cost);
    }

    public void RefreshPowerItemOfflineBonus(bool isNotActive, float customValue, int level, CustomInteger cost)
    {
        // Uses the same percent scaling as ball speed, so 0.5 shows as 50%.
        customValue *= 100;
        _powerUpItemOfflineBonus.Refresh(isNotActive, customValue.ToString("0.##\\%"),
            level, cost);
    }

    public void RefreshBallCount()
    {
        // Reads the current count straight from SaveManager, so it needs no argument.
        _TextBallCount.text = SaveManager.GetCurrentBallCount().ToString();
    }

    public void RefreshButtonDebug(bool isInteractable)
    {
        _buttonDebug.gameObject.SetActive(false);
    }

    public void ShowHideTopPage(bool state)
    {
        // Shows or hides the whole top page by toggling its GameObject, independent of the
        // animated exit below.
        _animatorTopPage.gameObject.SetActive(state);
    }

    public void ShowEndTopPageAnimation()
    {
        // Fires the TriggerGameStart trigger to play the top page's closing animation. The page
        // object needs to be active for the animator to play it.
        _animatorTopPage.SetTrigger("TriggerGameStart");
    }
}
