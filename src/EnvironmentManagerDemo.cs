/*
 * Drives the static EnvironmentManager from UI controls. Toggle buttons flip SE mute, BGM mute and
 * the taptic state, then relabel themselves. Sliders set the volumes, a dropdown picks the target
 * frame rate, and play buttons trigger audio or impact feedback. Start registers only the slider
 * and dropdown listeners, and the public button handlers are not registered here.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnvironmentManagerDemo : MonoBehaviour
{
    public Button _buttonAudioSE;
    public Button _buttonAudioBGM;
    public Button _buttonTaptic;
    public Dropdown _dropdownTargetFrameRate;
    public Slider _sliderAudioSE;
    public Slider _sliderAudioBGM;


    void Start( )
    {
        _dropdownTargetFrameRate.onValueChanged.AddListener( OnDropdownTaptic_Value_Change );

        _sliderAudioSE.onValueChanged.AddListener( OnSliderAudioSE_Volume_Change );
        _sliderAudioBGM.onValueChanged.AddListener( OnSliderAudioBGM_Volume_Change );

        // Enum.GetValues orders members by underlying value, so dropdown option i must match the
        // i-th value in that order. The handler rebuilds the same list.
        var frameRateList = Enum.GetValues( typeof( EnvironmentManager.FrameRate ) ).Cast<EnvironmentManager.FrameRate>().ToList();
        int initFrameRateIndex = frameRateList.FindIndex(obj => obj == EnvironmentManager.AwakeFrameRate);
        // This is set after the listener is added, so if it changes the value, the dropdown fires
        // OnDropdownTaptic_Value_Change and applies that frame rate.
        _dropdownTargetFrameRate.value = initFrameRateIndex;
    }

    public void OnButtonAudioSE_Switch_Click( )
    {
        SetAudioState( EnvironmentManager.AudioType.SE, _buttonAudioSE );
    }

    public void OnButtonAudioBGM_Switch_Click( )
    {
        SetAudioState( EnvironmentManager.AudioType.BGM, _buttonAudioBGM );
    }

    public void OnButtonTaptic_Switch_Click( )
    {
        // Reads the current state and writes its opposite, and the label then shows the new state.
        bool isEnable = !EnvironmentManager.IsTapticEnable;
        EnvironmentManager.IsTapticEnable = isEnable;
        string message = isEnable ? "ON" : "OFF";
        // The label must be a Text on the button's first child.
        _buttonTaptic.transform.GetChild( 0 ).GetComponent<Text>().text = message;
    }

    void SetAudioState(EnvironmentManager.AudioType type, Button buttonAudio)
    {
        // isMute is the inverse of the current mute state and the label reads "OFF" when muted,
        // e.g. an unmuted SE becomes muted and shows "OFF".
        bool isMute = !EnvironmentManager.IsAudioMute( type );
        EnvironmentManager.SetAudioMute( type, isMute );
        string message = isMute ? "OFF" : "ON";
        buttonAudio.transform.GetChild( 0 ).GetComponent<Text>().text = message;
    }

    //--------------------------------
    // VOLUME
    //--------------------------------
    public void OnSliderAudioSE_Volume_Change( float volume )
    {
        EnvironmentManager.SetAudioVolume( EnvironmentManager.AudioType.SE, volume );
    }

    public void OnSliderAudioBGM_Volume_Change( float volume )
    {
        EnvironmentManager.SetAudioVolume( EnvironmentManager.AudioType.BGM, volume );
    }

    public void OnDropdownTaptic_Value_Change( int index )
    {
        var frameRateList = Enum.GetValues( typeof( EnvironmentManager.FrameRate ) ).Cast<EnvironmentManager.FrameRate>().ToList();
        // An index at or beyond the enum's member count throws ArgumentOutOfRangeException.
        EnvironmentManager.FrameRate targetFrameRate = frameRateList[index];
        EnvironmentManager.SetTargetFrameRate(targetFrameRate);
    }


    public void OnButtonAudioSE_Play_Click( )
    {
        EnvironmentManager.PlayAudio( EnvironmentManager.AudioType.SE );
    }

    public void OnButtonAudioBGM_Play_Click( )
    {
        EnvironmentManager.PlayAudio( EnvironmentManager.AudioType.BGM );
    }


    //--------------------------------
    // [Taptic]
    //--------------------------------
    public void OnButtonTaptic_Play_Click( int index )
    {
        // The int is cast without a range check, so the argument must equal an ImpactFeedback
        // underlying value.
        TapticPlugin.ImpactFeedback style = (TapticPlugin.ImpactFeedback)index;
        EnvironmentManager.LaunchTapticImpact( style );
    }
}
