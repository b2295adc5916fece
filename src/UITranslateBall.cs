/*
 * Drives a tuning panel: three toggles pick a target, numbered 0 to 2, and the paired X, Y and
 * scale buttons act on PlanetManager according to that choice. Target 0 moves the planet, target 1
 * calls RotateGebainiX or RotateGebainiY, and target 2 calls RotateDigu on X only. Three cycle
 * buttons step through two-value arrays for move step, scale step and moon alpha by raising an
 * index taken modulo the array length, and they show the new value as the button label. Refresh
 * puts the choice, the indices, the labels and the moon alpha back to their first values.
 */
using UnityEngine;
using UnityEngine.UI;
using DordeZo.Services;

public class UITranslateBall : TTUIPage {

    public UITranslateBall():base(UIType.Fixed, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom){
        uiPath = "ui/tool/UITranslateBall";
        // Running both refreshers sets the step and alpha fields from index 0 before Awake uses
        // them.
        refreshStepNum();
        refreshMoonAlpha();
    }

    /// <summary>
    /// The indices only grow; the modulo in refreshStepNum and refreshMoonAlpha maps them back onto
    /// the arrays, so msoIndex 3 gives 3 % 2 = 1 and a move step of 0.1.
    /// </summary>
    int msoIndex = 0;
    int ssoIndex = 0;
    int maoIndex = 0;
    float[] MoveStepOptions = {1,0.1f};
    float[] ScaleStepOptions = {0.001f,0.0001f};
    /// <summary>
    /// The two alpha values, 60 and 0, are passed as-is to MoonDebugAlpha.
    /// </summary>
    float[] AlphaOptions = {60,0};
    float moveStep = 1;
    float scaleStep = 0.001f;
    float moonAlpha = 60;
    void refreshStepNum(){
        moveStep = MoveStepOptions[msoIndex%MoveStepOptions.Length];
        scaleStep = ScaleStepOptions[ssoIndex%ScaleStepOptions.Length];
    }

    void refreshMoonAlpha(){
        moonAlpha = AlphaOptions[maoIndex%AlphaOptions.Length];
    }

    public override void Awake(GameObject go){
        toggleBall = TransformHelpers.FindNest(TransformHelpers.FindNest(go.transform,"ToggleGroup"),"qiu").GetComponent<Toggle>();
        Toggle toggleGebaini = TransformHelpers.FindNest(TransformHelpers.FindNest(go.transform,"ToggleGroup"),"gebaini").GetComponent<Toggle>();
        Toggle toggleDigu = TransformHelpers.FindNest(TransformHelpers.FindNest(go.transform,"ToggleGroup"),"digu").GetComponent<Toggle>();
        // Only a toggle turning on changes selected, so the off event from the previously chosen
        // toggle is ignored and selected follows the toggle turned on last.
        toggleBall.onValueChanged.AddListener((b) => {if(b)selected = 0;});
        toggleGebaini.onValueChanged.AddListener((b) => {if(b)selected = 1;});
        toggleDigu.onValueChanged.AddListener((b) => {if(b)selected = 2;});

        Button btnxa = TransformHelpers.FindNest(go.transform,"Txa").GetComponent<Button>();
        Button btnya = TransformHelpers.FindNest(go.transform,"Tya").GetComponent<Button>();
        Button btnsa = TransformHelpers.FindNest(go.transform,"Sa").GetComponent<Button>();
        Button btnRrset = TransformHelpers.FindNest(go.transform,"Reset").GetComponent<Button>();
        
        Button btnxs = TransformHelpers.FindNest(go.transform,"Txs").GetComponent<Button>();
        Button btnys = TransformHelpers.FindNest(go.transform,"Tys").GetComponent<Button>();
        Button btnss = TransformHelpers.FindNest(go.transform,"Ss").GetComponent<Button>();
        

        // The same moveStep is used as a distance for target 0 and as the rotate amount for
        // targets 1 and 2; the minus button below passes its negative.
        btnxa.onClick.AddListener(() => {
            switch(selected){
                case 0: PlanetManager.Default.MoveX(moveStep);break;
                case 1: PlanetManager.Default.RotateGebainiX(moveStep);break;
                case 2: PlanetManager.Default.RotateDigu(moveStep);break;
            }
        });

        btnxs.onClick.AddListener(() => {
            switch(selected){
                case 0: PlanetManager.Default.MoveX(-moveStep);break;
                case 1: PlanetManager.Default.RotateGebainiX(-moveStep);break;
                case 2: PlanetManager.Default.RotateDigu(-moveStep);break;
            }
        });


        
        // For target 2 the Y buttons do nothing, since only RotateDigu exists for it.
        btnya.onClick.AddListener(() => {
            switch(selected){
                case 0: PlanetManager.Default.MoveY(moveStep);break;
                case 1: PlanetManager.Default.RotateGebainiY(moveStep);break;
                case 2:break;
            }
        });
        
        btnys.onClick.AddListener(() => {
            switch(selected){
                case 0: PlanetManager.Default.MoveY(-moveStep);break;
                case 1: PlanetManager.Default.RotateGebainiY(-moveStep);break;
                case 2:break;
            }
        });

        // Scaling ignores the selected target and changes by a fixed scaleStep per click, unlike
        // the slider-driven SetScale in the second alignment page.
        btnsa.onClick.AddListener(() => {
            PlanetManager.Default.Scale(scaleStep);
        });
        
        btnss.onClick.AddListener(() => {
            PlanetManager.Default.Scale(-scaleStep);
        });

        
        btnRrset.onClick.AddListener(() => {
            PlanetManager.Default.Reset();
        });

        btnMoveStep = TransformHelpers.FindNest(go.transform,"MoveStep").GetComponent<Button>();
        btnMoveStep.onClick.AddListener(()=>{
            // The index is raised before refreshing, so the label shows the new step; from 1, one
            // click gives 0.1 and a second click gives 1 again.
            Text t = btnMoveStep.GetComponentInChildren<Text>();
            msoIndex ++;
            refreshStepNum();
            t.text = "" + moveStep;
        });


        btnScaleStep = TransformHelpers.FindNest(go.transform,"ScaleStep").GetComponent<Button>();
        btnScaleStep.onClick.AddListener(()=>{
            Text t = btnScaleStep.GetComponentInChildren<Text>();
            ssoIndex ++;
            refreshStepNum();
            t.text = "" + scaleStep;
        });

        btnAlpha = TransformHelpers.FindNest(go.transform,"Alpha").GetComponent<Button>();
        btnAlpha.onClick.AddListener(()=>{
            Text t = btnAlpha.GetComponentInChildren<Text>();
            maoIndex ++;
            refreshMoonAlpha();
            t.text = "" + moonAlpha;
            // Each alpha click is applied to the moon at once, not only shown on the label.
            PlanetManager.Default.MoonDebugAlpha(moonAlpha);
            
        });
        
        // Applies the starting alpha of 60 as soon as the page is built.
        PlanetManager.Default.MoonDebugAlpha(moonAlpha);
    }

    UnityEngine.UI.Toggle toggleBall;

    UnityEngine.UI.Button btnMoveStep;
    UnityEngine.UI.Button btnScaleStep;
    UnityEngine.UI.Button btnAlpha;
    public override void Refresh(){
        ResetUI();
    }

    public void ResetUI(){
        // Setting isOn fires the toggle's listener when it changes from off, which sets selected
        // back to 0.
        toggleBall.isOn = true;
        msoIndex = 0;
        ssoIndex = 0;
        maoIndex = 0;
        refreshStepNum();
        refreshMoonAlpha();
        btnMoveStep.GetComponentInChildren<Text>().text = "" + moveStep;
        btnScaleStep.GetComponentInChildren<Text>().text = "" + scaleStep;
        btnAlpha.GetComponentInChildren<Text>().text = "" + moonAlpha;
        PlanetManager.Default.MoonDebugAlpha(moonAlpha);

    }

    /// <summary>
    /// Holds the chosen target, 0 to 2; the switches above do nothing for any other value.
    /// </summary>
    int selected = 0;
}
