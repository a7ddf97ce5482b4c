/*
 * Entry in a drop-down list. While enabled, it subscribes to uiItem's OnClick and re-raises each
 * click as OnItemSelected, passing itself. Setting LabelText writes the text and commits it so the
 * mesh updates.
 */
using System;
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIDropDownItem")]
/// <summary>
/// A drop-down list menu
/// </summary>
public class tk2dUIDropDownItem : tk2dUIBaseItemControl
{
	public event Action<tk2dUIDropDownItem> OnItemSelected;

	public tk2dTextMesh label;

	public string LabelText 
	{
		get {
			return label.text;
		}
		set {
			label.text = value;
			label.Commit();
		}
	}
	
	public float height;
	
	public tk2dUIUpDownHoverButton upDownHoverBtn;
	
	private int index;
	public int Index
	{
		get 
		{
			return index;
		}
		set
		{
			index = value;
		}
	}

	void OnEnable()
	{
		if (uiItem)
		{
			uiItem.OnClick += ItemSelected;
		}
	}
	
	void OnDisable()
	{
		if (uiItem)
		{
			uiItem.OnClick -= ItemSelected;
		}
	}
	
	private void ItemSelected()
	{
		if (OnItemSelected != null)
		{
			OnItemSelected(this);
		}
	}
}
