/*
 * Fills a panel's title and content Text fields, both assigned in the Inspector, and gives each
 * the dynamic font from FontService on Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DordeZo.Services;

public class ARUITextPanel : MonoBehaviour
{
    public Text txtTitle;
    public Text txtContent;

	private void Awake()
	{
        txtTitle.font = FontService.GetDynamicFont();
        txtContent.font = FontService.GetDynamicFont();
	}

	public void SetTitle(string title)
    {
        txtTitle.text = title;
    }

    public void SetContent(string content)
    {
        txtContent.text = content;
    }
}
