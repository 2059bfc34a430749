/*
 * Jitters a UI element around the anchored position and rotation captured in OnEnable, and
 * restores both in OnDisable so the shake leaves no lasting offset.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
    public float PosSpeed = 20;

    public float PosAmount = 0.02f;

    public float RotAmount = 0.5f;

    private float _speedCounter;

    private Vector2 _originPosition;

    private Quaternion _originRotation;

    private RectTransform _rectTransform;

    private void OnEnable()
    {
        _rectTransform = GetComponent<RectTransform>();
        _originPosition = _rectTransform.anchoredPosition;
        _originRotation = transform.rotation;
    }

    private void Update()
    {
        _speedCounter += PosSpeed;
        // The counter grows by PosSpeed each frame, and a new offset is picked once it passes 60.
        // At the default 20 that is every fourth frame, so the shake rate depends on the frame
        // rate.
        if (_speedCounter > 60)
        {
            _speedCounter = 0;
            Vector2 rPos = Random.insideUnitCircle;
            _rectTransform.anchoredPosition = _originPosition + rPos * PosAmount;
            Vector3 originEuler = _originRotation.eulerAngles;
            transform.rotation = Quaternion.Euler(originEuler.x, originEuler.y, originEuler.z + rPos.x * RotAmount);
        }
    }

    private void OnDisable()
    {
        _rectTransform.anchoredPosition = _originPosition;
        transform.rotation = _originRotation;
    }
}
