using UnityEngine;

/// <summary>
/// An intro panel that pauses the game until its touch area is tapped. It is shown only until it
/// has been dismissed once.
/// </summary>
public class InfoImageController : MonoBehaviour
{
    [SerializeField]
    private RectTransform touchAreaPanel;

    private Rect touchArea;

    private void OnGUI()
    {
        Vector2 panelPos = Camera.main.WorldToScreenPoint(touchAreaPanel.transform.position);
        // The rectangle is rebuilt each GUI pass from the panel's screen position and size; rect.x
        // and rect.y move it from the pivot to the panel's lower left corner.
        touchArea = new Rect(panelPos.x + touchAreaPanel.rect.x, panelPos.y + touchAreaPanel.rect.y, touchAreaPanel.rect.width, touchAreaPanel.rect.height);
    }

    private void Start()
    {
        if (SaveLoadController.instance.isInfoWatched)
        {
            Time.timeScale = 1;
            gameObject.SetActive(false);
        }
        else
        {
            // Gameplay stays frozen while the info panel is showing.
            Time.timeScale = 0;
        }
    }

    private void Update()
    {
        if ((Input.touchCount > 0 && touchArea.Contains(Input.GetTouch(0).position)) || (Input.GetMouseButtonDown(0) && touchArea.Contains(Input.mousePosition)))
        {
            CloseAndDisable();
        }
    }

    public void CloseAndDisable()
    {
        Time.timeScale = 1;
        // The flag is saved immediately so the panel never shows again.
        SaveLoadController.instance.isInfoWatched = true;
        SaveLoadController.instance.Save();
        gameObject.SetActive(false);
    }
}
