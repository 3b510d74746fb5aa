/*
 * Gates an action behind a simple addition question. Init picks X and Y and builds six distinct,
 * sorted choices, one of which is X + Y. Each option button records its index and submits. Every
 * Close reports the stored result to the handler, which is false unless the correct choice was
 * made. SetResultHandler must be called before the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Popups;

public class ParentalGatePopup : GamePopup
{
    //Comprobar si la respuesta es correcta o no
    private System.Action<bool> ActionResult;
    private bool answerResult = false;    

    public UILabel inputLabel;

    private int x;
    private int y;
    /// <summary>
    /// Holds the 1-based option index. A value of 0 means nothing was chosen.
    /// </summary>
    private int buttonPressed = 0;

    private List<int> answers;
    

    public ParentalGatePopup()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
    }

    public void SetResultHandler(System.Action<bool> OnResult)
    {
        ActionResult = OnResult;
    }

    protected override void Init()
    {
        base.Init();
        x = RandomUtils.Default.Range(10, 90);
        // Capping y at 100 - x keeps the sum near the two-digit range the distractors use, so the
        // answer does not stand out by size. For example, x = 60 lets y go no higher than 40.
        y = RandomUtils.Default.Range(10, 100 - x);        

        CreateAnswers();
        UnsortAnswers();

        SetReplaceValue("numberX",x);
        SetReplaceValue("numberY",y);
                    
        for (int i = 0; i < answers.Count; i++)
        {
            // The keys Option1 to Option6 line up with the handlers OnOption1 to OnOption6 and
            // with answers[0] to answers[5].
            SetReplaceValue("Option"+(i+1), answers[i]);           
        }        

        RefreshLocalization();
    }     

    #region Private Methods

    private void CreateAnswers()
    {
        answers = new List<int>();

        //Primer elemento es la suma de X e Y
        answers.Add(x + y);

        //Añadimos 5 números al azar
        while(answers.Count < 6)
        {
            var rndAnswer = RandomUtils.Default.Range(10,99);
            // The Contains check keeps all six values distinct, so X + Y appears exactly once.
            if(!answers.Contains(rndAnswer))
                answers.Add(rndAnswer);
        }
    }

    private void UnsortAnswers()
    {
        // Sorting ascending moves the answer away from its first slot, so its position depends on
        // its size relative to the distractors.
        answers.Sort();
    }

    #endregion

    #region Events

    public void OnOption1()
    {
        buttonPressed = 1;
        OnSubmit();
    }

    public void OnOption2()
    {
        buttonPressed = 2;
        OnSubmit();
    }

    public void OnOption3()
    {
        buttonPressed = 3;
        OnSubmit();
    }

    public void OnOption4()
    {
        buttonPressed = 4;
        OnSubmit();
    }

    public void OnOption5()
    {
        buttonPressed = 5;
        OnSubmit();
    }

    public void OnOption6()
    {
        buttonPressed = 6;
        OnSubmit();
    }

    public void OnSubmit()
    {
        // A buttonPressed of 0 counts as wrong. Otherwise option n is checked against answers[n -
        // 1].
        bool result = buttonPressed > 0 && answers[buttonPressed-1] == x+y;

        Debug.LogFormat("Answer: {0} Succes: {1}", (x + y), result);

        this.answerResult = result;

        Close();
    }

    public override void Close()
    {
        // The handler is invoked before the base close runs.
        this.ActionResult.Invoke(this.answerResult);

        base.Close();
    }
    #endregion
}
