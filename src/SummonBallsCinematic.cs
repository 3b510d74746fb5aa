/*
 * Runs the summon ball reward sequence. Init starts the sounds, builds one card per reward, gives
 * each unit controller the code of the card with the same index, skins the ball by its rarity and
 * plays "in". State changes then chain: after "in" the ball waits 0.7 s and opens, and after
 * "opening" a glow sound plays. Pressing a card spawns its unit, one at a time. The button flips
 * the remaining cards, or, once every reward is shown, closes the cinematic so WaitForCompletion
 * can finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.SummonBalls;


public class SummonBallsCinematic : BaseCinematic
{
    private enum STATES
    {
        opening,
        idle,
        doingIn,
        opened
    };

    private const string AMBIENCE_FX = "SummonBallAmbience";
    private const string ENTER_FX = "SummonBallEnter";
    private const string OPEN_FX = "SummonBallOpen";

    private SoundManager SoundManager;
    private UnitFacade UnitFacade;

    private SummonBallsCinematicInfo Info;
    public Animator SummonBallAnimator;
    public GameObject ScreenButton;
    public GameObject BtnOk;
    public GameObject SummonBallGO;
    private bool completed;

    public List<GameObject> CardsHolder;
    public List<SummonBallUnitController> UnitsHolder;
    private List<SummonBallCardController> cardsControllers;
    public GameObject CardPrefab;
    private Sound ambienceSound;
    private bool closing;
    private int unitsShown;

    private STATES currentState;
    private bool spawningUnit;

    protected override void Init()
    {
        UnitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
        this.SoundManager = Context.Instance.GetObject<SoundManager>("soundManager");
        ambienceSound = SoundManager.PlaySound(AMBIENCE_FX);
        SoundManager.PlaySound(ENTER_FX);

        Info = info as SummonBallsCinematicInfo;
        // The cinematic is placed at a fixed point far from the world origin.
        transform.position = new Vector3(5000f, 0f, -5000f);
        Debug.LogFormat("Summon ball cinematic: summomBall: {0}  rewards: {1}", Info.SummonBallInfo.Code, Info.rewards.Count);
        
        CreateCards();
        InitUnitConrollers();
        SetSummonBallSkin();

        base.Init();

        SoundManager.PlaySound("SummonBallVoice");

        SummonBallAnimator.Play("in");
        ChangeState(STATES.doingIn);

        // The idle state, and with it the automatic opening, is entered only after the "in" clip
        // has started and then ended.
        StartCoroutine(TestAnimationEnd(SummonBallAnimator, "in", STATES.idle));
    }

    private void SetSummonBallSkin()
    {
        var rarity = Info.SummonBallInfo.Rarity;
        SummonBallGO.ChangeMaterialTextureRecursively("Textures/SummonBalls/" + rarity.Name, ".jpg");
    }

    private void ChangeState(STATES newState)
    {
        currentState = newState;
        switch (currentState)
        {
            case STATES.idle:
                // Only idle and opened trigger work; opening and doingIn just record the state.
                FirstTimeIdle();
                break;
            case STATES.opened:
                FirstTimeOpened();
                break;
        }
    }

    protected override IEnumerator WaitForCompletion()
    {
        while (!completed)
        {
            yield return null;
        }
        CinematicCompleted();
    }

    private void CreateCards()
    {
        cardsControllers = new List<SummonBallCardController>();
        var i = 0;
        foreach (var unitCode in Info.rewards)
        {
            // The index i selects both the card holder and, later, the unit controller, so each
            // list needs at least as many entries as there are rewards, or the indexer throws.
            CreateCard(CardsHolder[i].transform, i, unitCode);
            i++;
        }
    }

    private void InitUnitConrollers()
    {
        foreach (var card in cardsControllers)
        {
            // A card's index ties it to its unit controller, so card i always spawns
            // UnitsHolder[i].
            UnitsHolder[card.Idx].SetData(card.UnitCode);
        }
    }

    private void CreateCard(Transform holder, int idx, int unitCode)
    {
        var card = Instantiate(CardPrefab) as GameObject;
        card.transform.AttachToParent(holder);

        SummonBallCardController cardController = card.GetComponent<SummonBallCardController>();
        cardController.OnPress = OnCardPress;

        // The view level is passed to the card, which shows one star per level.
        var level = UnitFacade.GetUnitViewLevel(unitCode);
        cardController.SetData(unitCode, idx, level);
        cardsControllers.Add(cardController);
    }


    public void OnCardPress(int idx)
    {
        Debug.LogFormat("Card {0} pressed", idx);
        // The index matches the position in cardsControllers because cards are added in reward
        // order, starting at 0.
        StartCoroutine(SpawnUnit(cardsControllers[idx]));
    }

    private IEnumerator SpawnUnit(SummonBallCardController cardController)
    {
        // spawningUnit runs spawns one at a time: a press during another spawn waits until that
        // one reports SpawnCompleted. A card whose unit is already shown is then ignored.
        while(spawningUnit){
            yield return null;
        }
        SummonBallUnitController unitController = UnitsHolder[cardController.Idx];
        if (unitController.Shown)
            yield break;
        
        Debug.Log("Start spawning unit");
        spawningUnit = true;
        
        unitController.SpawnUnit();

        while (!unitController.SpawnCompleted)
        {
            yield return null;
        }

        unitsShown++;
        spawningUnit = false;
        Debug.Log("Finish spawning unit");
        // With three rewards, for example, the OK button appears when the third spawn completes.
        if (unitsShown >= Info.rewards.Count)
        {
            BtnOk.SetActive(true);
        }

    }

    public void OnPress()
    {
    }

    private void OpenSummonBall()
    {
        ChangeState(STATES.opening);
        SummonBallAnimator.Play("opening");
        SoundManager.PlaySound(OPEN_FX);
        StartCoroutine(TestAnimationEnd(SummonBallAnimator, "opening", STATES.opened));
        Debug.Log("on press");
    }

    public void OnButtonPressed()
    {
        // One button does both jobs: it closes once every reward is shown, and before that it
        // flips the cards that are still hidden.
        if (unitsShown >= Info.rewards.Count)
        {
            Close();
        }else
        {
            StartCoroutine(FlipAllCards());
        }
    }

    private IEnumerator FlipAllCards()
    {
        foreach (var cardController in cardsControllers)
        {
            if (!cardController.Shown)
            {
                cardController.Show();
                // Each Show fires OnPress and so starts a spawn. The one-second gap spaces these
                // out, and the spawn queue still keeps the units one at a time.
                yield return new WaitForSeconds(1f);
            }
        }

        yield return null;
    }

    private IEnumerator TestAnimationEnd(Animator animator, string animationName, STATES nextState)
    {
        // The first loop waits until the animator is actually in the named state, so a clip that
        // has not started yet is not taken as finished. The second loop waits until it leaves that
        // state.
        while(!animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
        {
            yield return null;
        }
        while (animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
        {
            yield return null;
        }
        Debug.Log("Finish animation " + animationName);
        ChangeState(nextState);
    }

    private void FirstTimeIdle()
    {
        StartCoroutine(WaitAndOpen());
    }

    private IEnumerator WaitAndOpen()
    {
        yield return new WaitForSeconds(0.7f);
        OpenSummonBall();
    }

    private void FirstTimeOpened()
    {
        SoundManager.PlaySound("SummonBallButtonGlow");
    }

    public void Close()
    {
        // StartCoroutine runs Closing up to its first yield, so closing is already true when a
        // second call arrives.
        if (closing)
            return;

        StartCoroutine(Closing());
    }

    private IEnumerator Closing()
    {
        closing = true;
        if (ambienceSound != null)
            ambienceSound.Stop();

        SoundManager.PlaySound("SummonBallVanish");
        foreach (var controller in UnitsHolder)
        {
            controller.RemoveUnit();
        }

        yield return new WaitForSeconds(0.5f);
        // This lets WaitForCompletion call CinematicCompleted on its next check, half a second
        // after the units began to be removed.
        completed = true;
    }
}
