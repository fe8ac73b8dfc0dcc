using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// White screen flash on heal and sleep: Flash makes the Image opaque, and it fades out at 3 alpha
/// per second.
/// </summary>
public class BackgroundFlash : MonoBehaviour
{
    private Image _image;
    private Color color;

    void Start()
    {
        _image = GetComponent<Image>();
        color = _image.color;
    }

    void Update()
    {
        if (color.a > 0f)
        {
            color.a -= Time.deltaTime * 3;
            color.a = Mathf.Clamp(color.a, 0f, 1f);
            _image.color = color;
        }
    }

    public void Flash()
    {
        color = Color.white;
        _image.color = color;
    }
}
