/*
 * Gives out toolbar items through the static Take and Put. A type other than NullToolbarItem is
 * created on its first Take, and later Takes return that same instance. NullToolbarItem instances
 * are kept in a stack, so several can be in use at once and are reused after Put. New items get a
 * UI-layer GameObject with RectTransform, LayoutElement and a horizontal-preferred
 * ContentSizeFitter. They load their prefab if they implement IToolbarItemLoadable, and their
 * LayoutElement preferred width is set from Width. Items not in use sit under the ToolbarItemBox
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ToolbarItemFactory
{
	
	static ToolbarItemFactory _instance;

	static ToolbarItemFactory Instance
	{
		get
		{
			// container compares equal to null once its GameObject is destroyed. A new factory
			// then replaces this one, with a new box, an empty dictionary and an empty pool.
			if (_instance == null || _instance.container == null)
			{
				_instance = new ToolbarItemFactory();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Each construction of a factory creates this GameObject.
	/// </summary>
	GameObject container = new GameObject("ToolbarItemBox");
	Stack<NullToolbarItem> toolbarItemPool = new Stack<NullToolbarItem>();



	Dictionary<Type, ToolbarItemBase> itemDict = new Dictionary<Type, ToolbarItemBase>();

	ToolbarItemFactory()
	{
	}
	/// <summary>
	/// 注册item
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="item"></param>
	void registerItem<T>(T item) where T : ToolbarItemBase
	{
		item.gameObject.SetActive(false);
		item.transform.SetParent(container.transform);
		// Keyed by runtime type, so a second item of the same type replaces the first.
		itemDict[item.GetType()] = item;
	}
	//加载并注册
	void registerItem<T>() where T : ToolbarItemBase
	{
		T item = newObj<T>();
		registerItem<T>(item);
	}

	GameObject newObj(string name)
	{
		GameObject obj = new GameObject(name);
		obj.layer = LayerMask.NameToLayer("UI");
		obj.AddComponent<RectTransform>();
		obj.AddComponent<LayoutElement>();
		obj.AddComponent<ContentSizeFitter>();
		ContentSizeFitter sizeFitter = obj.GetComponent<ContentSizeFitter>();
		sizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		
		return obj;
	}

	//T add
	T newObj<T>() where T : ToolbarItemBase
	{
		string name = typeof(T).Name;
		GameObject obj = newObj(name);
		obj.AddComponent<T>();

		T ret = obj.GetComponent<T>();
		if (ret is IToolbarItemLoadable)
		{
			//加载资源并初始化
			(ret as IToolbarItemLoadable).Load();
		}

		LayoutElement e = obj.GetComponent<LayoutElement>();
		// Width is read after Load because it needs the component that init sets.
		e.preferredWidth = ret.Width();

		return ret;
	}

	//取(自动添加)
	ToolbarItemBase takeItem<T>() where T : ToolbarItemBase
	{

		if (typeof(T) != typeof(NullToolbarItem))  //不是 nullItem
		{
			ToolbarItemBase ret = null;
			if (itemDict.TryGetValue(typeof(T), out ret))
			{
				return ret;
			}
			else
			{
				registerItem<T>();
				// The recursion ends at once: registerItem has just stored the new item under
				// typeof(T), since AddComponent<T> makes its runtime type T.
				return takeItem<T>();
			}
		}
		else //null item
		{
			ToolbarItemBase ret;
			// An empty pool means every NullToolbarItem made so far is in use, so a new one is
			// built.
			if (toolbarItemPool.Count == 0)
			{
				//没有可循环使用的null item, 新构建一个
				ret = newObj<NullToolbarItem>();
			}
			else
			{
				ret = toolbarItemPool.Pop();
			}

			return ret;
		}

	}

	//放
	void putItem(ToolbarItemBase item)
	{
		GameObject obj = item.gameObject;
		item.transform.SetParent(container.transform);

		// Other types stay in itemDict, so putting them back only reparents them. Put does not
		// deactivate; Toolbar3.ClearItem does that before calling it.
		if (item.GetType() == typeof(NullToolbarItem))  //用后释放
		{
			toolbarItemPool.Push(item as NullToolbarItem);
		}

	}

	
	//--------------------------------------
	//取
	/// <summary>
	/// 取某一类型的item
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static ToolbarItemBase Take<T>() where T : ToolbarItemBase
	{
		return Instance.takeItem<T>();
	}

	public static void Put(ToolbarItemBase item)
	{
		Instance.putItem(item);
	}

}
