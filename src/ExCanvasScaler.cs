using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replaces the ScaleWithScreenSize calculation and also sizes the canvas's world camera to the
/// reference resolution.
/// </summary>
public class ExCanvasScaler : CanvasScaler
{
    const float kLogBase = 2;

    Canvas mCanvas;

    protected override void OnEnable()
    {
        base.OnEnable();

        // Cached on enable; until then the camera sizing step does nothing.
        mCanvas = GetComponent<Canvas>();
    }

    protected override void HandleScaleWithScreenSize()
    {
        Vector2 screenSize = new Vector2(Screen.width, Screen.height);

        float scaleFactor = 0.0f;
        switch (m_ScreenMatchMode)
        {
            case ScreenMatchMode.MatchWidthOrHeight:
                {
                    // We take the log of the relative width and height before taking the average.
                    // Then we transform it back in the original space.
                    // the reason to transform in and out of logarithmic space is to have better behavior.
                    // If one axis has twice resolution and the other has half, it should even out if widthOrHeight value is at 0.5.
                    // In normal space the average would be (0.5 + 2) / 2 = 1.25
                    // In logarithmic space the average is (-1 + 1) / 2 = 0
                    float logWidth = Mathf.Log(screenSize.x / m_ReferenceResolution.x, kLogBase);
                    float logHeight = Mathf.Log(screenSize.y / m_ReferenceResolution.y, kLogBase);
                    float logWeightedAverage = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
                    scaleFactor = Mathf.Pow(kLogBase, logWeightedAverage);
                }
                break;
            case ScreenMatchMode.Shrink:
                {
                    // Shrink takes the larger ratio so the reference area fills the screen: a 1920x1080
                    // screen against 1280x720 gives max(1.5, 1.5) = 1.5.
                    scaleFactor = Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                }
                break;
            case ScreenMatchMode.Expand:
                {
                    scaleFactor = Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                }
                break;
        }

        SetScaleFactor(scaleFactor);
        SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);

        // Runs on every scale pass, so the camera follows the reference height rather than the
        // screen.
        CalculationOrthographicSize();
    }

    public void CalculationOrthographicSize()
    {
        // Half the reference height at 100 pixels per unit: 1080 gives 1080 / 2 / 100 = 5.4.
        float orthographicSize = m_ReferenceResolution.y / 2 / 100;
        if (mCanvas != null)
        {
            mCanvas.worldCamera.orthographicSize = orthographicSize;
            // Clipping spans z from -5 to 5 around the camera.
            mCanvas.worldCamera.farClipPlane = 5;
            mCanvas.worldCamera.nearClipPlane = -5;
        }
    }
}
