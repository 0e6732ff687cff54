using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// Resize Camera for 2D Game
/// 2D 게임을 위한 카메라 크기 조정
/// <para>Largest : Width is fixed. Also, Resize in Crop or Zoom.</para>
/// <para>넓은 쪽 : Width가 고정입니다. 또한, Crop 또는 Zoom으로 크기 조절합니다.</para>
/// <para>Narrow : Height is fixed. Also, Resize in Crop or Zoom.</para>
/// <para>좁은 쪽 : Height가 고정입니다. 또한, Crop 또는 Zoom으로 크기 조절합니다.</para>
/// </summary>
public class Camera2DResizer : MonoBehaviour
{
    public float targetOrthographicSize;

    [SerializeField]
    private ResizeMode largestResizeMode;
    [SerializeField]
    private ResizeMode narrowResizeMode;

    [SerializeField]
    private Vector2 targetAspectRatio = new Vector2(16, 9);

    private new Camera camera { get; set; }

    private Vector2 screenSize { get; set; }

    private void Awake()
    {
        camera = GetComponent<Camera>();
        OnScreenSizeChanged();
    }

    /// <summary>
    /// This runs every frame and also in the editor, because of ExecuteInEditMode.
    /// </summary>
    private void OnScreenSizeChanged()
    {
        float currentAspectRatio = (float)Screen.width / Screen.height;
        float targetRatio = targetAspectRatio.x / targetAspectRatio.y;

        // Resetting first means a return to the target ratio or a ResizeMode of None leaves a full
        // viewport and the base size.
        DefaultSize();
        if (Mathf.Approximately(currentAspectRatio, targetRatio))
        {
                // screen aspect ratio is target aspect ratio.
            return;
        }


        if (currentAspectRatio > targetRatio)
        {
            LargestResize(currentAspectRatio, targetRatio);
        }
        else
        {
            NarrowResize(currentAspectRatio, targetRatio);
            
        }
    }

    /// <summary>
    /// Example with target 16:9 (1.778) and a 4:3 screen (1.333): the ratio is 0.75. Crop gives a
    /// viewport at y 0.125 with height 0.75. Zoom multiplies the size by 1.333.
    /// </summary>
    private void NarrowResize(float currentRatio, float targetRatio)
    {
        float resizedRatio = currentRatio / targetRatio;

        switch (narrowResizeMode)
        {
            case ResizeMode.Crop:
                {
                    float remainsOffset = (1 - resizedRatio) / 2;
                    camera.rect = new Rect(0, remainsOffset, 1, resizedRatio);
                }
                break;
            case ResizeMode.Zoom:
                {
                    // Keeps the visible width at 2 * targetOrthographicSize * targetRatio.
                    camera.orthographicSize = targetOrthographicSize / resizedRatio;
                }
                break;
        }

    }

    /// <summary>
    /// Example with target 1.778 and a 2:1 screen: the ratio is 0.889. Crop gives a viewport at x
    /// 0.056 with width 0.889. Zoom scales the size by 0.889.
    /// </summary>
    private void LargestResize(float currentRatio, float targetRatio)
    {
        float resizedRatio = targetRatio / currentRatio;

        switch (largestResizeMode)
        {
            case ResizeMode.Crop:
                {
                    float remainsOffset = (1 - resizedRatio) / 2;
                    camera.rect = new Rect(remainsOffset, 0, resizedRatio, 1);
                }
                break;
            case ResizeMode.Zoom:
                {
                    camera.orthographicSize = targetOrthographicSize * resizedRatio;
                }
                break;
        }
    }

    private void DefaultSize()
    {
        camera.rect = new Rect(0, 0, 1, 1);
        camera.orthographicSize = targetOrthographicSize;
    }

    /// <summary>
    /// OnValidate can run before Awake in the editor, so the camera may still be unset.
    /// </summary>
    private void OnValidate()
    {
        if (camera == null)
            camera = GetComponent<Camera>();

        OnScreenSizeChanged();
        screenSize = new Vector2(Screen.width, Screen.height);
    }

    private void Update()
    {
        OnScreenSizeChanged();
    }

    public enum ResizeMode
    {
        None,
        Crop,
        Zoom,
    }
}
