using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level's HUD: the stars text and the ship's hit animation. Each level's copy becomes the
/// instance.
/// </summary>
public class LevelUIController : MonoBehaviour
{
    public static LevelUIController instance;

    [SerializeField]
    private Text starsText;
    [SerializeField]
    private Animator shipAnim;

    private bool isGameplayEnabled = true;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        GameController.instance.OnGainStar += UpdateStarsText;
        // A lost level gives up its stars, so the text falls back to the saved stars.
        GameController.instance.OnLost += UpdateStarsTextAfterBuy;
        UpdateStarsText();
    }

    private void OnDestroy()
    {
        // GameController outlives the scene, so its events let go of this HUD.
        GameController.instance.OnGainStar -= UpdateStarsText;
        GameController.instance.OnLost -= UpdateStarsTextAfterBuy;
    }

    /// <summary>
    /// Whether touches steer: on while the level is played, off once it is being left.
    /// </summary>
    public bool IsGameplayEnabled
    {
        get
        {
            return isGameplayEnabled;
        }
        set
        {
            isGameplayEnabled = value;
        }
    }

    public void UpdateStarsText()
    {
        starsText.text = (SaveLoadController.instance.stars + GameController.instance.StarsCollected).ToString();
    }

    /// <summary>
    /// Victory has already banked the level's stars, so the saved stars alone are shown.
    /// </summary>
    public void UpdateStarsTextAfterBuy()
    {
        starsText.text = SaveLoadController.instance.stars.ToString();
    }

    public void PlayShipAnimation()
    {
        shipAnim.Play("Hit");
    }
}
