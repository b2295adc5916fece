/*
 * Picks the message frame's background sprite by message type. The MessageType setter can run
 * before Start, so it stores the sprite and applies it only once the Image is known; Start then
 * applies whatever was stored.
 */
using DordeZo;
using UnityEngine;
using UnityEngine.UI;

public class MessagerFrameBackground : MonoBehaviour
{
    //消息框背景图片
    public Sprite SuccessBgImage;
    public Sprite ErrorBgImage;
    public Sprite InfoBgImage;

    // 设置的背景图
    private Sprite currentBgImage;

    private Image imgBackground;

    void Start()
    {
        imgBackground = this.gameObject.GetComponent<Image>();
        if (currentBgImage != null)
        {
            imgBackground.sprite = currentBgImage;
        }
    }

    public MessageType MessageType
    {
        set
        {
            switch (value)
            {
                case MessageType.Error:
                    currentBgImage = ErrorBgImage;
                    break;
                case MessageType.Success:
                    currentBgImage = SuccessBgImage;
                    break;
                // Any type other than Error or Success gets the info background.
                default:
                    currentBgImage = InfoBgImage;
                    break;
            }
            if(imgBackground != null)
                imgBackground.sprite = currentBgImage;
        }
    }

    void Update()
    {

    }
}
