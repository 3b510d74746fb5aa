/*
 * Fills the UILabels under its GameObject with localized text. On first use it walks the hierarchy
 * and builds each label's key from the group id plus the nearest name, starting at the label
 * itself, that is not prefixed with '_'. It also records each label's font id. Later plain
 * refreshes touch only labels whose text is dynamic, while a language change redoes every label
 * and its font. A Refresh requested before injection is remembered and run from Init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Calnorex.Commons.Events.Applications;

public class LocaleFiller : Actor
{
	private const char IGNORE_SYMBOL = '_';
	private const char SKIP_SYMBOL = '!';

	public string localeGroupId;
	public bool refreshOnInit = true;

	protected List<LabelInfo> _labels;
	protected List<LabelInfo> _dynamicLabels;
	private Dictionary<string, object> _lastReplaceObjs;
	/// <summary>
	/// Set when Refresh comes before injection, so Init runs it even if refreshOnInit is false.
	/// </summary>
	private bool _useRefreshBeforeInit;

	protected Calnorex.Game.Locale.GameI18n I18n { get; set; }

	protected bool shouldSearchLabels { get { return _labels == null; } }
	
	protected override void Init()
	{
		base.Init();

		if (_useRefreshBeforeInit || refreshOnInit)
		{
			Refresh(_lastReplaceObjs);
		}
	}

	protected override void Removing()
	{
		// Cleared so a later Init or language change doesn't reapply replacement values from
		// before removal.
		_lastReplaceObjs = null;
		base.Removing();
	}
	
	public void Refresh()
	{
		Refresh(null);
	}

	public void Refresh(Dictionary<string, object> replaceObjs)
	{
		// The first call has no label list yet, so it refreshes every label and sets fonts. After
		// that, only dynamic labels are refreshed and fonts are left alone.
		Refresh(replaceObjs, !shouldSearchLabels);
	}

	protected void Refresh(Dictionary<string, object> replaceObjs, bool onlyDynamics)
	{
		// Stored even when the refresh is deferred, so Init and language changes reuse the latest
		// values.
		_lastReplaceObjs = replaceObjs;

		if (!injected)
		{
			_useRefreshBeforeInit = true;
			return;
		}

		TrySearchLabels();
		Refresh(replaceObjs, onlyDynamics ? _dynamicLabels : _labels, !onlyDynamics);
	}

	private void Refresh(Dictionary<string, object> replaceObjs, List<LabelInfo> labels, bool setFont)
	{
		UILabel label;
		string text;
		// Counts i from 0 to Count-1.
		for (int i = -1; ++i < labels.Count;)
		{
			label = labels[i].label;
			text = I18n.GetText(labels[i].localeKey, replaceObjs, Calnorex.Commons.Locale.I18n.DEFAULT_LIMIT);
			label.text = text;

			if (setFont)
			{
				label.trueTypeFont = I18n.GetFont(labels[i].fontId);
			}

			label.SetDirty();
		}
	}

	public void OnLocalizationChanged(object sender, LanguageChangedEventArgs args)
	{
		// Reapplies text and fonts to all labels, with the last replacement values.
		Refresh(_lastReplaceObjs, false);
	}

	protected virtual void TrySearchLabels()
	{
		if (!shouldSearchLabels)return;
		
		_labels = new List<LabelInfo>();
		SearchLabels(gameObject, _labels);

		// The dynamic list is derived once from the full list, and both stay fixed after the first
		// search.
		SaveDynamicLabels();
	}

	private void SaveDynamicLabels()
	{
		_dynamicLabels = new List<LabelInfo>();
		for (int i = -1; ++i < _labels.Count;)
		{
			if (I18n.IsDynamicText(_labels[i].localeKey))
			{
				_dynamicLabels.Add(_labels[i]);
			}
		}
	}

	protected void SearchLabels(GameObject container, List<LabelInfo> saveList)
	{
		SearchLabels(container, saveList, true);
	}

	private void SearchLabels(GameObject container, List<LabelInfo> saveList, bool isRoot)
	{
		// A nested LocaleFiller's subtree is left to that filler; the root is exempt because it is
		// this filler's own object.
		if (!isRoot && container.GetComponent<LocaleFiller>() != null) return;

		UILabel label = container.GetComponent<UILabel>();
		// Labels named with the '!' prefix, with empty names or without a true type font are
		// skipped, though their children are still searched.
		if (label != null &&
			!String.IsNullOrEmpty(label.name) &&
			label.name[0] != SKIP_SYMBOL &&
			label.trueTypeFont != null)
		{
			saveList.Add(new LabelInfo(label, GetLabelKey(label), I18n.GetDefaultFontId(label.trueTypeFont)));
		}
		
		int childCount = container.transform.childCount;
		for (int i = -1; ++i < childCount;)
		{
			SearchLabels(container.transform.GetChild(i).gameObject, saveList, false);
		}
	}
	
	/// <summary>
	/// Walks up from the label itself and throws if it reaches this filler's parent or the top
	/// without finding a usable name. Example: a label "_txt" under "title", with group id "menu",
	/// gives "menu.title".
	/// </summary>
	protected string GetLabelKey(UILabel label)
	{
		Transform current = label.transform;
		string name;
		
		do
		{
			if (current == null || current == this.gameObject.transform.parent)
			{
				throw new Exception("Ninguno de los padres de label \"" + label.gameObject.name + "\" tiene el formato necesario en su nombre!");
			}
			name = current.name;
			current = current.parent;
		} while (name.Length <= 0 || name[0] == IGNORE_SYMBOL);

		return localeGroupId + "." + name;
	}

	protected class LabelInfo
	{
		public readonly UILabel label;
		public readonly string localeKey;
		public readonly string fontId;

		public LabelInfo(UILabel label, string localeKey, string fontId)
		{
			this.label = label;
			this.localeKey = localeKey;
			this.fontId = fontId;
		}

	}
}
