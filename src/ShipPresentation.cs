/*
 * Actor that plays a timed unit presentation. Create writes the view definition, level, team and
 * an optional completion callback onto the ShipPresentation component of the loaded prefab. Init
 * then fills localized text, builds the unit's view under a matching placeholder and starts a
 * coroutine. After DurationSecs the callback runs once and Completed becomes true.
 */
using Calnorex.Commons.Actors;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Users;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ShipPresentation : Actor, IUnitPresentation
{
    public Transform ShipsPlaceholder;
    public LocaleFiller LocaleFiller;
    /// <summary>
    /// Seconds WaitForCompletion waits after Init before the presentation counts as complete.
    /// </summary>
    public float DurationSecs = 10f;

    private TaskConfiguredManager taskConfiguredManager;
    private ViewDefinition viewDefinition;
    private int unitLevel;
    private int unitMaxLevel;
    private Team team;
    private System.Action onComplete;

    public override bool RequiresContext { get { return false; } }

    public static ShipPresentation Create(ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel, Team team)
    {
        return Create(viewDefinition, unitLevel, unitMaxLevel, team, null);
    }

    /// <summary>
    /// Completed is reset to false before the fields for this presentation are set.
    /// </summary>
    public static ShipPresentation Create(ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel, Team team, System.Action onComplete)
    {
        GameObject shipPresentationPrefab = UnityUtils.LoadPrefab("GamePrefabs/Combat/UnitPresentation/ShipPresentation");
        var shipPresentation = shipPresentationPrefab.GetComponent<ShipPresentation>();
        shipPresentation.Completed = false;
        shipPresentation.viewDefinition = viewDefinition;
        shipPresentation.unitLevel = unitLevel;
        shipPresentation.unitMaxLevel = unitMaxLevel;
        shipPresentation.team = team;
        shipPresentation.onComplete = onComplete;
        return shipPresentation;
    }

    public bool Completed { get; private set; }


    /// <summary>
    /// UpdateInfo and CreateUnit both read the fields set by Create, so Create has to come first.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");

        UpdateInfo();
        CreateUnit();

        StartCoroutine(WaitForCompletion());
    }

    private IEnumerator WaitForCompletion()
    {
        yield return new WaitForSeconds(DurationSecs);
        CinematicCompleted();
    }

    private void CinematicCompleted()
    {
        // The callback is cleared after its call, so it can never run twice.
        if (onComplete != null)
        {
            onComplete();
            onComplete = null;
        }
        Completed = true;
    }

    private void UpdateInfo()
    {
        Dictionary<string, object> localeReferences = new Dictionary<string, object>();
        localeReferences["unitName"] = viewDefinition.Name;
        // LocaleFiller receives the unitName and level keys, with level taken from Create.
        localeReferences["level"] = unitLevel;
        LocaleFiller.Refresh(localeReferences);
    }

    private void CreateUnit()
    {
        // Uses the child of ShipsPlaceholder whose name equals the view definition name in lower
        // case, so a unit named Frigate uses the child frigate.
        Transform placeholder = ShipsPlaceholder.FindChild(viewDefinition.Name.ToLower());

        // The prefab path is the type path followed by the prefab name, with placeholders resolved
        // by GetComposedPrefabName.
        ActorViewController actorView = GetActorView(GetComposedPrefabName(viewDefinition.Type.Path + viewDefinition.Prefab, unitLevel, team));
        UnityUtils.AttachToParent(actorView.transform, placeholder);
        actorView.gameObject.transform.localPosition = Vector3.zero;
        actorView.gameObject.transform.localRotation = Quaternion.identity;

        actorView.SetAnchorsDef(viewDefinition.Anchors);
    }

    private ActorViewController GetActorView(string prefabPath)
    {
        GameObject instance = null;
        try
        {
            instance = (GameObject)GameObject.Instantiate(AssetsManager.Load<GameObject>(prefabPath));
        }
        catch (Exception exception)
        {
            Debug.LogError("GetActorView prefabPath: " + prefabPath + " exception.Message: " + exception.Message);
        }

        // Adds an AnimationEventController to the first Animator found under the instance.
        Animator animator = instance.GetComponentInChildren<Animator>();
        animator.gameObject.AddComponent<AnimationEventController>();

        return instance.GetComponent<ActorViewController>();
    }

    /// <summary>
    /// Empty data gives null. Otherwise NameResolver.Resolve fills in teamId, taken from Team.Blue,
    /// and unitLevel.
    /// </summary>
    private string GetComposedPrefabName(string data, int unitLevel, Team team)
    {
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }

        string teamIdStr = Team.Blue.ToString();
        string composedName = data;

        Dictionary<string, string> values = new Dictionary<string, string>();
        values.Add("teamId", teamIdStr);
        values.Add("unitLevel", unitLevel.ToString());

        composedName = NameResolver.Resolve(composedName, values);

        return composedName;
    }

    void IUnitPresentation.Remove()
    {
        Remove();
    }
}
