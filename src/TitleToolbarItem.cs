/*
 * Toolbar item showing a title in the QText from the "toolbar/Title" prefab. The title is set
 * either as literal text or as a localization id stored in i18nText.
 */
using UnityEngine;
using UnityEngine.UI;

class TitleToolbarItem : ToolbarItemBase, IToolbarItemLoadable
{

    const string path = "toolbar/Title";

    QText txtTitle;

    protected override void init(Object obj)
    {
        base.init(obj);

        txtTitle = component.GetComponentInChildren<QText>();
    }

    public void SetText(string str)
    {
        // SetText clears i18nText and then sets text. SetTextId sets only i18nText and leaves text
        // as it is.
        txtTitle.i18nText = string.Empty;
        txtTitle.text = str;
    }

    /// <summary>
    /// 设置国际化 文字ID
    /// </summary>
    /// <param name="id"></param>
    public void SetTextId(int id)
    {
        txtTitle.i18nText = id.ToString();
    }

    public Object Load()
    {
        Object obj = Resources.Load(path);

        init(obj);

        Resources.UnloadUnusedAssets();   //卸载资源

        return obj;
    }

}
