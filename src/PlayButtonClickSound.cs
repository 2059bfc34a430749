/*
 * In Awake, hooks the Button's click so that each press plays the configured clip with
 * AudioType.SE through EnvironmentManager.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PlayButtonClickSound : MonoBehaviour
{
    public EnvironmentManager.AudioClipItem _audioClipItem;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        EnvironmentManager.PlayAudio(EnvironmentManager.AudioType.SE,
            _audioClipItem);
    }
}
