/*
 * Makes a theme icon that picks themes for the video in progress. Initialize sets the sprite from
 * VideoController's theme list, or an empty or unknown sprite when there is no theme. Tap, if
 * tapable and while the video is still Creating, either frees the slot holding this theme or fills
 * the first empty slot and hides this selector. Unselect shows the matching hidden selector again.
 * ShowLabel creates a name label that Update keeps at the pointer until it is hidden.
 */
using UnityEngine;
using LANRIDOR;
using UnityEngine.UI;

public class VideoThemeSelecter : MonoBehaviour
{
    public bool trending = false;
    public bool tapable = false;
    public VideoTheme? theme;

    [ColorBackground(ColorBackground.ColorType.GUI)]
    public Image image;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    public Outline outline;

    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public bool selected = false;

    public GameObject label;

    public Text textLabel;

    public void Initialize()
    {
        if(theme != null)
        {
            // The sprite comes from the entry whose theme matches; the label text uses the enum
            // name.
            image.sprite = VideoController.Instance.themes.Find(o => o.theme == theme.Value).sprite;
            if(textLabel!= null)
            {
                textLabel.text = theme.ToString();
            }
        }
        else
        {
            // With no theme, trending selectors show the unknown sprite and all others show the
            // empty sprite.
            if (!trending)
            {
                image.sprite = VideoController.Instance.emptyThemeSprite;
            }
            else
            {
                image.sprite = VideoController.Instance.unknownThemeSprite;
            }
        }
    }

    public  void Tap()
    {
        if (tapable)
        {
            Video currentVideo = VideoController.Instance.videoInProgress;
            if (currentVideo.status != VideoStatus.Creating)
            {
                return;
            }
            // A selector with no theme matches any empty slot here, but the FindIndex below
            // rejects nulls, so its tap changes nothing.
            if (currentVideo.themes.Contains(theme))
            {
                int index = currentVideo.themes.FindIndex(o=> o != null && theme != null && o.Value == theme.Value);
                if (index >= 0)
                {
                    Unselect(index);
                }
            }
            else
            {
                // Fills the first empty slot; once both slots hold themes, the tap is ignored.
                for (int t = 0; t < currentVideo.themes.Count; t++)
                {
                    if (currentVideo.themes[t] == null)
                    {
                        Select(t);
                        break;
                    }
                }
            }
        }
    }
    void Select(int index)
    {
        Video currentVideo = VideoController.Instance.videoInProgress;
        selected = true;
        currentVideo.themes[index] = theme;
        // Hiding the selector marks its theme as taken; Unselect shows it again.
        gameObject.SetActive(false);
    }

    void Unselect(int index)
    {
        Video currentVideo = VideoController.Instance.videoInProgress;
        selected = false;
        currentVideo.themes[index] = null;

        // The search covers all children of the container holding CaptureVideoScreen's
        // firstSelecter, inactive ones included, and reactivates only the first selector with the
        // same theme.
        var container = FindObjectOfType<CaptureVideoScreen>().firstSelecter.transform.parent;
        foreach (var selecter in container.GetComponentsInChildren<VideoThemeSelecter>(true))
        {
            if (selecter.theme == this.theme)
            {
                selecter.gameObject.SetActive(true);
                break;
            }
        }
    }

    void Update()
    {
        if (label != null)
        {
            // Each frame the label follows the pointer in screen coordinates.
            label.transform.position = Input.mousePosition;
        }
    }

    public void ShowLabel(bool show)
    {
        if (show)
        {
            // Each selector keeps at most one label, and no label is made without a theme.
            if (label == null)
            {
                if (theme != null)
                {
                    label = Instantiate(VideoController.Instance.themeLabel, VideoController.Instance.themeLabelContainer);
                    var text = label.GetComponentInChildren<Text>(true);
                    text.text = theme.ToString();
                }
            }
        }
        else
        {
            if (label != null)
            {
                // A destroyed Unity object compares equal to null, so a later ShowLabel(true)
                // creates a fresh label.
                Destroy(label);
            }
        }
    }
}
