/*
 * Runs a one-on-one sea battle between the user's ship and the first unit of the opponent's first
 * wave. StartCombat loads a camera and starts a chain of coroutines: StartingCombat spawns both
 * ships paused, DeployingUsership moves the camera into place, StartingFight waits for the start
 * popup and unpauses the ships, Fighting polls until a ship has zero Hp, and Finishing reports the
 * result, plays the defeat camera, shows the result popup and returns to the map. The HUD sets the
 * SideFirePressed and SpecialFirePressed flags, and Updating turns them into weapon calls on the
 * user ship. Pausing works through Time.timeScale, from the abandon popup and when the application
 * resumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Ships;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Ships;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Users;
using Calnorex.Game.SeaCombat;
using Calnorex.Game.Settings.Ships;
using Calnorex.Game.Settings.Views;
using Calnorex.Game.Tutorial.Combat;
using Calnorex.Game.ViewControllers.Sea;
using Calnorex.Game.Sounds;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Models.Views.Game;

public class SeaCombatManager : UpdateableActor
{
    private ShipFacade shipFacade;
    private ContactPlane contactPlane;
    private List<BaseShipController> ships;
    /// <summary>
    /// Both ships are assigned in StartingCombat and set to null by CleanUp. Most public getters
    /// and Updating dereference them without checks, so they only work while a combat is running.
    /// </summary>
    public BaseShipController userShip { get; private set; }
    public BaseShipController opponentShip { get; private set; }
    private PopupManager popupManager;
    private WorldSwitcher worldSwitcher;
    private SoundManager soundManager;
    private BasicEventManager basicEventManager;
    //manage application pause
    private ApplicationManager applicationManager;
    private InterpretSoundEvent interpretSoundEvent;
    private Vector3 currentDirection;
    /// <summary>
    /// Stays -1 until StartingCombat reads the code from shipFacade. StartMission later adds that
    /// same code to the user army.
    /// </summary>
    private int selectedUnitCode = -1;
    /// <summary>
    /// The HUD sets these flags and Updating clears them. Several presses within one frame
    /// therefore produce a single shot.
    /// </summary>
    public bool SideFirePressed = false;
    public bool SpecialFirePressed = false;
    public void Fight()
    {

    }
    public MissionData missionData;
    /// <summary>
    /// Resolves every collaborator by name from Context. It must run before StartCombat, because
    /// the coroutines use these references.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        shipFacade = Context.Instance.GetObject<ShipFacade>();
        popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
        worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
        soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
        combatFacade = Context.Instance.GetObject<CombatFacade>("combatFacade");
        combatReporter = Context.Instance.GetObject<TutorialCombatReporter>("tutorialCombatReporter");
        applicationManager = Context.Instance.GetObject<ApplicationManager>("applicationManager");
        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        basicEventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");

        // WindMagnitude is 0, so the WindForce computed in Fighting is the zero vector whatever
        // angle is drawn here.
        WindAngle = RandomUtils.Default.Range(-180, 180);
        WindMagnitude = 0;
        WindForce = Vector3.zero;

        // This subscription fires once, because the handler removes itself.
        worldSwitcher.worldChanged += HandleworldChanged;
        applicationManager.applicationResumed += this.OnApplicationResumed;
    }

    void HandleworldChanged(object sender, Calnorex.Game.Events.WorldChangedEventArgs e)
    {
        // The handler unsubscribes first, so the ambience loop and music start only on the first
        // world change after Init.
        worldSwitcher.worldChanged -= HandleworldChanged;
        this.ambienceSound = this.soundManager.PlaySound("SeaCombatAmbienceLoop");
        soundManager.PlayMusic(SoundsId.BattleLoop[RandomUtils.Default.Range(0, SoundsId.BattleLoop.Length)]);
    }

    /// <summary>
    /// Called when the battle result is known. It stops both the music and the ambience loop.
    /// </summary>
    private void StopCombatMusic()
    {
        this.soundManager.StopMusic(true);
        this.StopTerritoryAmbienceSound();
    }

    private void StopTerritoryAmbienceSound()
    {
        if (this.ambienceSound != null)
        {
            this.ambienceSound.Stop();
            this.ambienceSound = null;
        }
    }

    public Vector3 WindForce { get; private set; }
    public float WindAngle { get; private set; }
    public float WindMagnitude { get; private set; }
    Sound ambienceSound = null;

    private void LoadCamera()
    {
        // A new camera instance is created for each combat, and CleanUp destroys it.
        this.cameraGO = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/SeaCombat/Camera/SeaCombatCamera")) as GameObject;
    }

    GameObject cameraGO = null;

    /// <summary>
    /// Set to true in StartingFight. Otherwise it is only logged.
    /// </summary>
    bool isCombating = false;

    int enemyShipId;
    int userShipId;
    /// <summary>
    /// Stops FinishMission from reporting twice, for example if the abandon popup is confirmed
    /// after the result has already been sent.
    /// </summary>
    bool MissionAlreadyFinished = false;
    CombatResultPopup combatResultPopup = null;

    /// <summary>
    /// Stays null until StartMission runs in Fighting. The abandon popup checks it to decide
    /// whether a started mission has to be reported as lost.
    /// </summary>
    UserArmy userArmy;

    /// <summary>
    /// Requires missionData to be set beforehand. Resets the per-combat state and then hands
    /// control to the coroutine chain.
    /// </summary>
    public void StartCombat()
    {

        LoadCamera();

        //setup camera
        cameraGO.GetComponent<SeaCameraFollow>().PopTransform();
        cameraGO.GetComponent<SeaCameraFollow>().PushTransform();

        this.isCombating = false ;
        MissionAlreadyFinished = false;
        userArmy = null;
        ships = new List<BaseShipController>();
        StartCoroutine(StartingCombat());
    }

    IEnumerator StartingCombat()
    {
        Debug.LogFormat("Is combating {0}", isCombating);
        SeaCombatHUDController hudController = CameraControllerProxy.Instance.GetHUDController<SeaCombatHUDController>();
        hudController.seaCombatManager = this;
        hudController.StartCombat();

        // Only the first unit of the first wave fights. An empty army or wave makes this indexing
        // throw.
        EnemyUnit enemyUnit = missionData.OpponentArmy.Waves[0].Units[0];
        enemyShipId = enemyUnit.Id;
        // The enemy spawns at x = -50 facing +x and the user at x = 13 facing -x, 63 units apart
        // on the same z line.
        opponentShip = CreateShip(enemyUnit.Code, enemyUnit.Level, false, new Vector3(-50, 0, -16), Vector3.right);
        // Both ships stay paused until StartingFight, after the start popup is closed.
        opponentShip.Paused = true;
        ships.Add(opponentShip);

        selectedUnitCode = shipFacade.GetUserShipCode();

        userShip = CreateShip(selectedUnitCode, 1, true, new Vector3(13, 0, -16), Vector3.left);
        userShip.Paused = true;

        SeaCameraFollow follow = CameraControllerProxy.Instance.GetCamera().GetComponent<SeaCameraFollow>();
        // The follow camera stays kinematic during the deployment move. DeployingUsership turns
        // this off once its lerp has finished.
        follow.IsKinematic = true;
        follow.targets = new Transform[2] { this.userShip.transform, this.opponentShip.transform };
                
        ships.Add(userShip);

        StartCoroutine(DeployingUsership());
        yield return null;
    }

    IEnumerator DeployingUsership()
    {
        SeaCombatHUDController hudController = CameraControllerProxy.Instance.GetHUDController<SeaCombatHUDController>();
        hudController.HideFightingHUD();

        SeaCameraFollow follow = CameraControllerProxy.Instance.GetCamera().GetComponent<SeaCameraFollow>();
        
        Vector3 targetPos = Vector3.zero;
        float targetZoom = 0;

        // Waits one frame before asking the camera for its framing of the two targets.
        yield return null;

        follow.GetCameraPosition(out targetPos, out targetZoom);
        // Backs the target away along the camera's forward by the zoom distance. A zoom of 20 puts
        // the camera 20 units behind the framed point.
        targetPos -= follow.transform.forward * targetZoom;

        // Blocks this coroutine until the camera move completes. Only after that does the fight
        // start.
        yield return StartCoroutine(follow.LerpTo(targetPos, follow.transform.forward, 40, 1.3f));

        follow.IsKinematic = false;
        
        StartCoroutine(StartingFight());
    }

    IEnumerator StartingFight()
    {
        isCombating = true;

        // The popup's close callback sets this local, and the loop below checks it once per frame.
        bool fightingPopupClosed = false;
        var combatStartPopup = popupManager.Create<CombatStartPopup>("Combat/CombatStartPopup");
        popupManager.Show(combatStartPopup);
        combatStartPopup.OnClosed = () => { fightingPopupClosed = true; };

        while (fightingPopupClosed == false)
        {
            yield return null;
        }

        ((UserShipController)userShip.ai).UserInputEnabled = true;

        userShip.Paused = false;
        opponentShip.Paused = false;

        //show fight hud
        SeaCombatHUDController hudController = CameraControllerProxy.Instance.GetHUDController<SeaCombatHUDController>();
        hudController.ShowFightingHUD();

        hudController.StartFight();

        combatReporter.CombatStarted();

        StartCoroutine(Fighting());
    }

    /// <summary>
    /// Builds a fresh army with the single user ship and registers the mission with the combat
    /// facade. The unit id is kept for the win report.
    /// </summary>
    private void StartMission()
    {
        userArmy = new UserArmy();
        userShipId = userArmy.AddUnit(selectedUnitCode).Id;

        combatFacade.StartMission(missionData.MissionCode.Value, userArmy);
    }

    /// <summary>
    /// Reports the battle result. On a win the user ship id goes in the first id array; on a loss
    /// the enemy ship id goes in the second.
    /// </summary>
    private void FinishMission(bool won)
    {
        if (MissionAlreadyFinished)
        {
            log.Warn("Sea Battle mission already finished.");
            return;
        }

        MissionAlreadyFinished = true;

        // Only a loss dispatches the map-change event.
        if (won != true)
        {
            basicEventManager.Dispatch(this, new MapChangeEventArgs(false, missionData.MissionCode));
        }

        combatFacade.FinishMission(
            missionData.MissionCode.Value, userArmy, missionData.OpponentArmy,
            0,
            won ? CombatResult.WON : CombatResult.LOST_BY_ELIMINATION,
            new Calnorex.Commons.Utils.Collections.Bag<int>(),
            won ? new int[] { userShipId } : new int[0], won ? new int[0] : new int[] { enemyShipId },
            new int[] { }, new int[] { },
            new Calnorex.Game.Models.Combat.Events.ICombatEvent[] { },
            new Calnorex.Commons.Contexts.OperationFlag[] { });
    }

    TutorialCombatReporter combatReporter;

    CombatFacade combatFacade;

    IEnumerator Fighting()
    {
        WindForce = WindMagnitude * new Vector3(Mathf.Cos(WindAngle), 0, Mathf.Sin(WindAngle));

        // The mission is registered only at this point. If the player abandons earlier, userArmy
        // is still null and nothing is reported.
        StartMission();

        // When the "seacombat.ignoreBattle" switch is on, the opponent takes float.MaxValue damage
        // and the loop below is skipped, so the battle ends at once.
        bool ignoreBattle = Context.Instance.GetObject<Calnorex.Commons.Services.Switches.SwitchService>("switchService").IsEnabled("seacombat.ignoreBattle");

        if (ignoreBattle)
        {
            opponentShip.ApplyDamage(float.MaxValue);
            yield return null;
        }

        // Checked once per frame. The loop ends as soon as either ship's Hp is exactly 0.
        while (opponentShip.Hp != 0 && userShip.Hp != 0 && ignoreBattle == false)
        {
            yield return null;
        }

        // Freezes both ships' control and bodies before the ending sequence.
        opponentShip.Paused = true;
        opponentShip.HideEnergyBar();

        userShip.HideEnergyBar();
        userShip.Paused = true;

        userShip.PauseBody();
        opponentShip.PauseBody();

        SeaCombatHUDController hudController = CameraControllerProxy.Instance.GetHUDController<SeaCombatHUDController>();
        hudController.HideFightingHUD();

        StartCoroutine(Finishing());
    }

    IEnumerator Finishing()
    {
        // The user wins only with nonzero Hp. If both ships reach 0 Hp in the same frame, this
        // counts as a loss.
        bool Won = userShip.Hp != 0;
        this.StopCombatMusic();
        FinishMission(Won);

        BaseShipController defeatUnit = Won ? opponentShip : userShip;
        BaseShipController victoryUnit = Won ? userShip : opponentShip;

        SeaCameraFollow follow = CameraControllerProxy.Instance.GetCamera().GetComponent<SeaCameraFollow>();
        
        victoryUnit.HideEnergyBar();

        //animation
        if (defeatUnit.ViewController.HasAnchor("shipDefeatCamera"))
        {
            yield return new WaitForSeconds(1);

            Transform cameraAnchor = defeatUnit.ViewController.GetAnchor("shipDefeatCamera");

            // Builds a horizontal circle around the defeated ship at the anchor's height. For
            // example, a ship at (0,0,0) with its anchor at (6,4,8) gives a center of (0,4,0) and
            // a radius of 10. A camera at (0,10,-20), flattened to (0,4,-20), then gets the target
            // (0,4,-10).
            Vector3 center = defeatUnit.transform.position;
            center.y = cameraAnchor.position.y;

            float radius = Vector3.Distance(center, cameraAnchor.position);

            Vector3 cameraPos = follow.transform.position;
            cameraPos.y = cameraAnchor.position.y;

            Vector3 targetPos = Vector3.Normalize(cameraPos - center) * radius + center;

            Vector3 targetForward = Vector3.Normalize(defeatUnit.transform.position - targetPos);

            //make explosion effect (animation event)
            defeatUnit.Explode();

            yield return StartCoroutine(follow.LerpTo(targetPos, targetForward, 18, 1.0f));
            // Not awaited. The orbit keeps running until ReturnToMap stops all coroutines on this
            // component.
            StartCoroutine(follow.RotateAround(center, 5.0f));           
        }

        // Uses scaled time, so this wait stalls while PauseGame holds timeScale at 0.
        yield return new WaitForSeconds(3);

        //finish
        yield return StartCoroutine(ShowCombatResultPopup(Won));

        //destroy
        ReturnToMap();
    }

    public void BackPressed()
    {
        ShowAbandonCombatPopup();
    }

    /// <summary>
    /// Coroutines are stopped before CleanUp, so no battle coroutine touches ships that CleanUp has
    /// already removed.
    /// </summary>
    void ReturnToMap()
    {
        StopAllCoroutines();
        CleanUp();
        worldSwitcher.SwitchTo("Map");
    }

    /// <summary>
    /// Every step checks for null and clears its reference, so a repeated call, from ReturnToMap
    /// and then from Removing, does nothing the second time.
    /// </summary>
    private void CleanUp()
    {
        Instantiator.Instance.Destroy("seaCombat");

        if (this.userShip != null)
        {
            this.userShip.Remove();
            this.userShip = null;
        }

        if (this.opponentShip != null)
        {
            this.opponentShip.Remove();
            this.opponentShip = null;
        }

        if (this.ambienceSound != null)
        {
            this.ambienceSound.Stop();
            this.ambienceSound = null;
        }

        if (this.cameraGO != null)
        {
            SeaCameraFollow follower =  this.cameraGO.GetComponent<SeaCameraFollow>();
            if (follower != null)
            {
                // The follower's targets are cleared before the camera object is destroyed.
                follower.targets = null;
            }
            UnityEngine.Object.Destroy(this.cameraGO);
            this.cameraGO = null;
        }

        if (this.ships != null)
        {   
            this.ships.Clear();
            this.ships = null;
        }
    }

    /// <summary>
    /// Unsubscribes the resume handler so a later resume does not pause the game or show a popup
    /// for a removed manager.
    /// </summary>
    protected override void Removing()
    {
        base.Removing();
        if (applicationManager != null)
        {
            applicationManager.applicationResumed -= this.OnApplicationResumed;
        }
        CleanUp();
    }

    /// <summary>
    /// Waits for the popup's Closed flag once per frame, then closes it through
    /// RemoveCombatResultPopup and clears the reference.
    /// </summary>
    IEnumerator ShowCombatResultPopup(bool userWon)
    {
        combatResultPopup = popupManager.Create<CombatResultPopup>("Combat/CombatResultPopup");
        combatResultPopup.Won = userWon;
        // Sends the sound event "Combat.Victory" or "Combat.Lose".
        interpretSoundEvent.NotifyEvent("Fx", "Combat." + (userWon ? "Victory" : "Lose"));
        popupManager.Show(combatResultPopup);
        while (!combatResultPopup.Closed)
        {
            yield return null;
        }
        RemoveCombatResultPopup();
    }

    void RemoveCombatResultPopup()
    {
        if (combatResultPopup != null)
        {
            combatResultPopup.Close();
            combatResultPopup = null;
        }
    }


    /// <summary>
    /// Drives the ship toward the target each frame until it is within 1 unit, then pauses it and
    /// optionally destroys its GameObject.
    /// </summary>
    IEnumerator MoveToTarget(BaseShipController ship, Vector3 targetPosition, bool destroy)
    {
        while (Vector3.Distance(ship.Position, targetPosition) > 1)
        {
            ship.MoveTo(targetPosition);
            yield return null;
        }
        ship.Paused = true;

        if (destroy)
        {
            UnityEngine.Object.Destroy(ship.gameObject);
        }

        yield return null;
    }


    /// <summary>
    /// The user's ship joins Team.Blue and the opponent joins Team.Red.
    /// </summary>
    BaseShipController CreateShip(int code, int level, bool user, Vector3 position, Vector3 direction)
    {
        ShipViewSettings shipSettings = SettingsModel.Instance.GetSettings<ShipViewSettings>();
        ShipViewDefinition shipViewDef = shipSettings.GeShipViewDefinition(code);
        return CreateShipView(shipViewDef, level, user ? Team.Blue : Team.Red, user, position, direction);
    }

    /// <summary>
    /// The factory-built view is placed inside a new wrapper GameObject that carries the
    /// BaseShipController. The wrapper is then parented under the items root.
    /// </summary>
    BaseShipController CreateShipView(ShipViewDefinition shipViewDef, int shipLevel, Team team, bool user, Vector3 position, Vector3 direction)
    {
        GameState gameState = Context.Instance.GetObject<GameState>("gameState");
        ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        ViewDefinition def = viewSettings.GetViewDefinition(shipViewDef.Code);
        ItemViewFactory itemViewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
        ActorViewController view = itemViewFactory.GetActorView(
            def.GetFullPrefabPath(), null,
            Calnorex.Game.Facades.Units.UnitFacade.GetLocalVars(shipLevel, team, null));
        GameObject viewWraper = new GameObject();
        viewWraper.name = view.name;
        view.transform.parent = viewWraper.transform;
        BaseShipController ship = viewWraper.AddComponent<BaseShipController>();
        ship.IsUser = user;
        ship.ViewController = view;
        ship.Level = shipLevel;
        ship.Definition = shipViewDef;
        ship.Team = user ? Team.Blue.ToString() : Team.Red.ToString();
        ship.transform.position = position;
        ship.transform.forward = direction;
        // Sets both the transform and the controller's own position, so the controller starts at
        // the spawn point.
        ship.SetPosition(position);
        viewWraper.transform.parent = ItemsRootController.Instance.transform;

        return ship;
    }

    /// <summary>
    /// Consumes the HUD fire flags before the base update. Side fire aims at the opponent's current
    /// position.
    /// </summary>
    protected override void Updating()
    {
        if (SideFirePressed)
        {
            SideFirePressed = false;
            userShip.SideFire(opponentShip.Position);
        }

        if (SpecialFirePressed)
        {
            SpecialFirePressed = false;
            userShip.SpecialFire();
        }

        base.Updating();
    }

    /// <summary>
    /// Throws if called before StartCombat or after CleanUp, because ships is null then.
    /// </summary>
    public ReadOnlyCollection<BaseShipController> Ships
    {
        get { return ships.AsReadOnly(); }
    }

    /// <summary>
    /// The side-fire cooldown shown on the HUD is the reload time of the user ship's "leftWeapon".
    /// </summary>
    public float GetSideFireDuration()
    {
        return userShip.GetWeapon("leftWeapon").ReloadTime;
    }

    public float GetSpecialFireDuration()
    {
        return userShip.GetWeapon("specialWeapon").ReloadTime;
    }

    public string GetSpecialFireType()
    {
        return userShip.GetWeapon("specialWeapon").Type;
    }

    public bool HasSpecialWeapon()
    {
        return userShip.HasSpecialWeapon();
    }

    /// <summary>
    /// Swaps the user ship's AI between automatic and manual, hiding the fighting HUD for auto and
    /// showing it for manual. The new AI is linked and initialized before the previous one is
    /// destroyed.
    /// </summary>
    public void AutoSwitch(bool auto)
    {

        Debug.Log("AutoSwitch: " + auto);
        SeaCombatHUDController hud = CameraControllerProxy.Instance.GetHUDController<SeaCombatHUDController>();
        IShipAI previousAI = userShip.ai;
        if (auto)
        {
            userShip.ai = new AIShipController();
            hud.HideFightingHUD();
        }
        else
        {
            userShip.ai = new UserShipController();
            (userShip.ai as UserShipController).UserInputEnabled = true;
            hud.ShowFightingHUD();
        }

        userShip.ai.shipController = userShip;
        userShip.ai.Init();
        previousAI.Destroy();
    }

    /// <summary>
    /// Pauses the game at once. Confirming resumes it, reports a loss only if a mission was
    /// started, and returns to the map; cancelling just resumes.
    /// </summary>
    public void ShowAbandonCombatPopup()
    {
        PauseGame();
        var popup = popupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
        popup.SetData(ConfirmationLayout.TwoButtons, 
            () =>
            {
                ResumeGame();
                if (userArmy != null) FinishMission(false);
                ReturnToMap();
            },
            () => { ResumeGame(); });
        popup.SetMessageId ("QuitDeploy");
        popupManager.Show(popup);
    }
    /// <summary>
    /// Guards PauseGame and ResumeGame so repeated calls don't toggle timeScale or the HUD twice.
    /// </summary>
    bool Paused = false;
    private void PauseGame() {
        if (!Paused) {
            Time.timeScale = 0;
            Paused = true;
            SeaCombatHUDController hud = CameraControllerProxy.Instance.GetHUDController<SeaCombatHUDController>();
            if (hud != null) {
                hud.Pause ();
            }
        }
    }

    private void ResumeGame() {
        if (Paused) {
            Time.timeScale = 1;
            Paused = false;
            SeaCombatHUDController hud = CameraControllerProxy.Instance.GetHUDController<SeaCombatHUDController>();
            if (hud != null) {
                hud.Resume ();
            }
        }
    }
    PausePopup pausePopup;

    /// <summary>
    /// When the application resumes, pauses the game and shows a pause popup on top, unless one is
    /// already open. Closing that popup resumes the game and clears the reference.
    /// </summary>
    private void OnApplicationResumed(object sender, EventArgs args) {

        if (pausePopup == null) {
            PauseGame ();

            pausePopup = popupManager.Create<PausePopup> ("PausePopup");
            pausePopup.OnClosedEvent.AddHandler (OnPausePopupClosed);
            popupManager.Show(pausePopup, PopupShowOption.OnTop);
        }
    }

    private void OnPausePopupClosed(object sender, EventArgs e){
        ResumeGame ();
        pausePopup = null;
    }
}
