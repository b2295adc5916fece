/*
 * Toolbar that places a fixed set of shared button images into three or four slots. Show reads the
 * layout from the Data object, hides whatever the previous Data activated, then for each slot
 * either moves the image for the slot's ButtonType onto the matching placeholder in _layout3Btn or
 * _layout4Btn and binds the slot's action, or, for Advanced, activates a caller-supplied
 * GameObject from a Data3Plus or Data4Plus. The last shown Data is kept in CurrentDataState, which
 * the next Show and the Escape handling in Update read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ToolBar : MonoBehaviour
{
    /// <summary>
    /// 使用3或4个按钮全屏布局
    /// <para>0 3btn</para><para>1 4btn</para>
    /// </summary>
    public enum Layout { ThreeButtons, FourButtons }
    /// <summary>
    /// Advanced is -1, so None is 0 and Back 1; Advanced marks a slot filled by a caller's
    /// GameObject instead of a shared image.
    /// </summary>
    public enum ButtonType
    {
        Advanced = -1, None, Back, Help, ImageList, SwitchStarbg,
        Save, Amend, Settings, Reset, GetIt, QRCode
    }

    /// <summary>
    /// Describes one toolbar state; the subclass constructors set layout, which Show uses to pick
    /// the cast.
    /// </summary>
    public class Data
    {
        public Layout layout;
        public ButtonType left;
        public ButtonType right;
        public Action leftAction;
        public Action rightAction;
    }
    public class Data3 : Data
    {
        public ButtonType center;
        public Action centerAction;
        public Data3()
        {
            layout = Layout.ThreeButtons;
        }
    }

    public class Data4 : Data
    {
        public ButtonType centerLeft;
        public ButtonType centerRight;
        public Action centerLeftAction;
        public Action centerRightAction;
        public Data4()
        {
            layout = Layout.FourButtons;
        }
    }

    /// <summary>
    /// Adds per-slot GameObjects used for slots whose type is Advanced; inactiveAll also hides them
    /// when the next state is shown.
    /// </summary>
    public class Data3Plus : Data3
    {
        /// <see cref="ToolBar.Data3"/>
        public GameObject leftObject;
        public GameObject centerObject;
        public GameObject rightObject;
    }
    public class Data4Plus : Data4
    {
        /// <see cref="ToolBar.Data4"/>
        public GameObject leftObject;
        public GameObject centerLeftObject;
        public GameObject centerRightObject;
        public GameObject rightObject;
    }

    public Image _help;
    public Image _back;
    public Image _imgList;
    public Image _switchStartbg;
    public Image _save;
    public Image _amend;
    public Image _Settings;
    public Image _reset;
    public Image _getIt;
    public Image _scanQRCode;

    /// <summary>
    /// Layout objects hold placeholder children named Left, Center, Right, CenterLeft and
    /// CenterRight whose anchors are copied; they are hidden in Awake and here serve as position
    /// templates.
    /// </summary>
    public GameObject _layout3Btn;
    public GameObject _layout4Btn;

    private Dictionary<ButtonType, Image> imageMap;
    public Data CurrentDataState { get; private set; }

    public ToolBar()
    {
        // None and Advanced map to null so lookups for them return no image and fillButton skips
        // the slot; Awake adds every other type, so after Awake each ButtonType has an entry.
        imageMap = new Dictionary<ButtonType, Image> {
            { ButtonType.None, null },
            // others
            { ButtonType.Advanced, null } // not assign
        };
    }

    void Awake()
    {
        initItem(ButtonType.Help, _help);
        initItem(ButtonType.Back, _back);
        initItem(ButtonType.ImageList, _imgList);
        initItem(ButtonType.SwitchStarbg, _switchStartbg);
        initItem(ButtonType.Save, _save);
        initItem(ButtonType.Amend, _amend);
        initItem(ButtonType.Settings, _Settings);
        initItem(ButtonType.Reset, _reset);
        initItem(ButtonType.GetIt, _getIt);
        initItem(ButtonType.QRCode, _scanQRCode);

        _layout3Btn.SetActive(false);
        _layout4Btn.SetActive(false);
    }

    private void initItem(ButtonType type, Image item)
    {
        // Indexer assignment overwrites rather than throwing on a repeated type.
        imageMap[type] = item;
        item.gameObject.SetActive(false);
    }

    // state map
    public void Show(Data data)
    {
        switch (data.layout)
        {
            case Layout.ThreeButtons:
                {
                    show3btn(data as Data3);
                }
                break;
            case Layout.FourButtons:
                {
                    show4btn(data as Data4);
                }
                break;
        }

        // Assigned after drawing, so inactiveAll inside show3btn or show4btn still sees the
        // previous state and can hide its objects.
        CurrentDataState = data;
    }

    private Image buttonImagebyType(ButtonType type)
    {
        // Throws KeyNotFoundException for a type not yet added, as before Awake.
        return imageMap[type];
    }

    private void inactiveAll()
    {
        // Hides every shared image, then the extra objects of the previous state when it was a
        // Plus variant.
        foreach (var kv in imageMap)
        {
            if (kv.Value != null)
            {
                kv.Value.gameObject.SetActive(false);
            }
        }

        if (CurrentDataState == null) return;

        if (CurrentDataState.layout == Layout.ThreeButtons)
        {
            Data3Plus data3 = CurrentDataState as Data3Plus;
            if (data3 == null) return;

            if (data3.leftObject != null) data3.leftObject.SetActive(false);
            if (data3.centerObject != null) data3.centerObject.SetActive(false);
            if (data3.rightObject != null) data3.rightObject.SetActive(false);
        }
        else if (CurrentDataState.layout == Layout.FourButtons)
        {
            Data4Plus data4 = CurrentDataState as Data4Plus;
            if (data4 == null) return;

            if (data4.leftObject != null) data4.leftObject.SetActive(false);
            if (data4.centerLeftObject != null) data4.centerLeftObject.SetActive(false);
            if (data4.centerRightObject != null) data4.centerRightObject.SetActive(false);
            if (data4.rightObject != null) data4.rightObject.SetActive(false);
        }
    }

    private void fillButton(Image imgBtn, string name, GameObject layout, Action onClick)
    {
        // A null image, as for None, leaves the slot empty.
        if (imgBtn == null) return;

        imgBtn.gameObject.SetActive(true);
        // Find also locates the placeholder while its layout object is inactive; copying its
        // anchors and position moves the shared image into that slot.
        Image imgAnchor = layout.transform.Find(name).GetComponent<Image>();
        imgBtn.rectTransform.anchorMin = imgAnchor.rectTransform.anchorMin;
        imgBtn.rectTransform.anchorMax = imgAnchor.rectTransform.anchorMax;
        imgBtn.rectTransform.anchoredPosition = imgAnchor.rectTransform.anchoredPosition;
        Button btn = imgBtn.GetComponentInChildren<Button>();
        // Clearing listeners first keeps the previous state's action from also firing, since the
        // same image can be reused across states.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {
            if (onClick != null) onClick();
        });
    }

    private void setupAdvanced(GameObject obj, string name, GameObject layout)
    {
        // Only activates the caller's object; it is neither repositioned nor given an action here.
        if (obj == null) return;
        obj.SetActive(true);
    }

    private void show3btn(Data3 data3)
    {
        inactiveAll();

        // Each slot is handled separately, so Advanced and ordinary buttons can be mixed, e.g.
        // left Advanced with center Help and right Save.
        if (data3.left == ButtonType.Advanced)
        {
            setupAdvanced((data3 as Data3Plus).leftObject, "Left", _layout3Btn);
        }
        else
        {
            fillButton(buttonImagebyType(data3.left), "Left", _layout3Btn, data3.leftAction);
        }
        if (data3.center == ButtonType.Advanced)
        {
            setupAdvanced((data3 as Data3Plus).centerObject, "Center", _layout3Btn);
        }
        else
        {
            fillButton(buttonImagebyType(data3.center), "Center", _layout3Btn, data3.centerAction);
        }
        if (data3.right == ButtonType.Advanced)
        {
            setupAdvanced((data3 as Data3Plus).rightObject, "Right", _layout3Btn);
        }
        else
        {
            fillButton(buttonImagebyType(data3.right), "Right", _layout3Btn, data3.rightAction);
        }
    }

    private void show4btn(Data4 data3)
    {
        inactiveAll();

        if (data3.left == ButtonType.Advanced)
        {
            setupAdvanced((data3 as Data4Plus).leftObject, "Left", _layout4Btn);
        }
        else
        {
            fillButton(buttonImagebyType(data3.left), "Left", _layout4Btn, data3.leftAction);
        }
        if (data3.centerLeft == ButtonType.Advanced)
        {
            setupAdvanced((data3 as Data4Plus).centerLeftObject, "CenterLeft", _layout4Btn);
        }
        else
        {
            fillButton(buttonImagebyType(data3.centerLeft), "CenterLeft", _layout4Btn, data3.centerLeftAction);
        }
        if (data3.centerRight == ButtonType.Advanced)
        {
            setupAdvanced((data3 as Data4Plus).centerRightObject, "CenterRight", _layout4Btn);
        }
        else
        {
            fillButton(buttonImagebyType(data3.centerRight), "CenterRight", _layout4Btn, data3.centerRightAction);
        }
        if (data3.right == ButtonType.Advanced)
        {
            setupAdvanced((data3 as Data4Plus).rightObject, "Right", _layout4Btn);
        }
        else
        {
            fillButton(buttonImagebyType(data3.right), "Right", _layout4Btn, data3.rightAction);
        }
    }

    void Update()
    {
        // Escape runs the left action only when the current state's left slot is Back; any other
        // left type ignores the key.
        if (Input.GetKeyUp(KeyCode.Escape) && CurrentDataState != null && CurrentDataState.left == ButtonType.Back)
        {
            if (CurrentDataState.leftAction != null)
            {
                CurrentDataState.leftAction();
            }
        }
    }
}
