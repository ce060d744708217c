/*
 * Scrolls the credits text upward, three times faster while pressed. Once the text has scrolled
 * past its anchor, it returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsController : MonoBehaviour
{
    public float speed;

    [SerializeField]
    private GameObject text;

    private Vector3 startPosition;
    private RectTransform rectT;
    private bool isExiting = false;

    private void Start()
    {
        startPosition = text.transform.position;
        rectT = text.GetComponent<RectTransform>();
        text.GetComponent<Text>().text = CreditsText.CREDITS_TEXT;
    }

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, while startPosition is still zero, so
        // the reset only happens on later re-enables.
        if (startPosition != Vector3.zero)
        {
            ResetPosition();
        }

        isExiting = false;
    }

    private void Update()
    {
        Vector3 pos = text.transform.position;
        float moveValue = Time.deltaTime * speed;
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            moveValue *= 3;
        }
        pos.y += moveValue;
        text.transform.position = pos;

        // isExiting makes the back-button call happen only once each time the credits are shown.
        if (rectT.offsetMin.y > 0 && !isExiting)
        {
            Object.FindObjectOfType<MenuController>().CreditsBackButton();
            isExiting = true;
        }
    }

    public void ResetPosition()
    {
        text.transform.position = startPosition;
    }
}
