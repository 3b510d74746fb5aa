/*
 * Holds the tutorial's top-level UIInteractionFilters by name and routes dotted paths into them.
 * The first segment of a path picks a filter, and the rest is handed to that filter, which may
 * descend further. A controller-wide disabled flag is applied to filters added later and is
 * cleared when the application is reloaded.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Services.Tutorials;

public class TutorialUIInteractionController {
    private const char SEPARATOR = '.';

    private Dictionary<string, UIInteractionFilter> filters = new Dictionary<string, UIInteractionFilter>();

    private bool isDisabled;

    public bool IsDisabled {
        get { return isDisabled; }
    }

    public bool ContainsFilter(UIInteractionFilter interactionFilter){
        return filters.ContainsValue(interactionFilter);
    }

    /// <summary>
    /// A duplicate name throws ArgumentException. A filter added while the controller is disabled
    /// is disabled at once, so it matches the others.
    /// </summary>
    public void AddFilter(String name, UIInteractionFilter interactionFilter) {
        if (this.filters.ContainsKey(name)) {
            throw new System.ArgumentException("An element with the key [" + name + "] already exists in the dictionary.");
        }
        filters.Add(name, interactionFilter);
        if(isDisabled) {
            interactionFilter.DisableAllInteraction();
        }
    }

    /// <summary>
    /// The filter's saved states are restored before it is dropped, so it is not left disabled.
    /// Unknown names are ignored.
    /// </summary>
    public void RemoveFilter(String name) {
        if (this.filters.ContainsKey(name)) {
            filters[name].RestoreAllInteraction();
            this.filters.Remove(name);
        }
    }

    /// <summary>
    /// A bare name such as "shop" toggles the whole filter, while "shop.buy.ok" looks up "shop" and
    /// passes it "buy.ok". An unknown first segment throws ArgumentException.
    /// </summary>
    public void SetEnabled(String path, bool enabled) {
        string[] sep = path.Split(SEPARATOR);
        if(sep.Length > 0 && filters.ContainsKey(sep[0])) {
            UIInteractionFilter filter = this.filters[sep[0]];
            if(sep.Length == 1) {
                if(enabled) {
                    filter.RestoreAllInteraction();
                } else {
                    filter.DisableAllInteraction();
                }
            } else {
                filter.SetEnabled(path.Substring(path.IndexOf(SEPARATOR) + 1), enabled);
            }
        } else {
            throw new System.ArgumentException("Invalid path: " + path);
        }
    }

    /// <summary>
    /// Needs at least two segments, so a bare filter name throws ArgumentException.
    /// </summary>
    public IScreenTargetable GetTargetable(String path) {
        string[] sep = path.Split(SEPARATOR);
        if(sep.Length > 1 && filters.ContainsKey(sep[0])) {
            return filters[sep[0]].GetTargetable(path.Substring(path.IndexOf(SEPARATOR) + 1));
        }
        throw new System.ArgumentException("Invalid path: " + path);
    }

    /// <summary>
    /// Repeated calls do nothing until RestoreAllInteraction clears the flag, so the filters are
    /// not disabled twice.
    /// </summary>
    public void DisableAllInteraction() {
        if(isDisabled) {
            return;
        }
        foreach(KeyValuePair<string, UIInteractionFilter> pair in filters) {
            pair.Value.DisableAllInteraction();
        }

        isDisabled = true;
    }

    public void RestoreAllInteraction() {
        if(!isDisabled) {
            return;
        }
        foreach(KeyValuePair<string, UIInteractionFilter> pair in filters) {
            pair.Value.RestoreAllInteraction();
        }

        isDisabled = false;
    }

    public void OnApplicationReloaded(object sender, EventArgs args)
    {
        RestoreAllInteraction();
    }
}
