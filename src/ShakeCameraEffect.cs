using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakeCameraEffect : MonoBehaviour
{
    private Transform _cameraTransform;
    public float _duration = 0.8f;
    private Vector3 _originalPosition;

    void Start()
    {
        _cameraTransform = GetComponent<Transform>();
    }

    /// <summary>
    /// Jitters every 0.025 s for _duration seconds, about 32 steps at 0.8 s, around the position the
    /// camera had when the shake began, and then restores it.
    /// </summary>
    public void Shake()
    {
        StartCoroutine(_Shake());
    }
    IEnumerator _Shake()
    {
        var startTime = Time.time;
        _originalPosition = _cameraTransform.position;
        while (startTime + _duration > Time.time)
        {
            var x = Random.Range(-0.3f, 0.3f);
            var y = Random.Range(-0.3f, 0.3f);

            _cameraTransform.position = _originalPosition + new Vector3(x, y, 0);

            yield return new WaitForSeconds(0.025f);
        }
        _cameraTransform.position = _originalPosition;
    }
}
