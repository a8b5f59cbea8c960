/*
 * Mirrors the state of a UIButton or UIRadioBtn on this object onto child buttons and text labels.
 * Start records which of the two controls is present and collects the targets. With
 * SupportLevel2Inheritance the targets are every descendant; otherwise they are direct children
 * only. Each Update reads the parent's state into the local ControlState enum. Only when that
 * state differs from the previous frame's does it forward the state to the child buttons and
 * recolour the labels. OnEnable seeds PrevState with OVER, so any other state is pushed on the
 * first Update after enabling.
 */
using UnityEngine;
using System.Collections.Generic;

public class InheritanceFromParent : MonoBehaviour 
{

    UIButton.CONTROL_STATE prevstate;
    public Color DISABLED_COLOR = Color.gray;
    public Color NORMAL_COLOR = Color.white;
    public Color ACTIVE_COLOR = Color.black;
   
    /// <summary>
    /// Converted to and from UIButton.CONTROL_STATE by integer cast, so each value here must keep
    /// the number the other enum uses for the same state.
    /// </summary>
    enum ControlState : int
    {
        NORMAL = 0,
        OVER = 1,
        ACTIVE = 2,
        DISABLED = 3

    }
    enum ParentType : int
    {
        UIButton = 0,
        UIRadioBtn = 1
    }

    ControlState PrevState;
    ControlState CurrentState;
    List<Transform> uibtns = new List<Transform>();
    List<Transform> uilabels = new List<Transform>();
    /// <summary>
    /// Stays at its default, UIButton (0), when Start finds neither control on this object.
    /// </summary>
    ParentType BtnType;

    public bool SupportLevel2Inheritance = false;


    void Start()
    {
        getAllChildrens();
        if(transform.GetComponent<UIButton>() != null )
        {
            BtnType = ParentType.UIButton;
            PrevState = ControlState.NORMAL;
            CurrentState = PrevState;
        }
        else if(transform.GetComponent<UIRadioBtn>() != null)
        {
            BtnType = ParentType.UIRadioBtn;
            PrevState = ControlState.NORMAL;
            CurrentState = PrevState;
        }
    }

    void getAllChildrens()
    {
        if(SupportLevel2Inheritance)
        {
            // GetComponentsInChildren also returns components on this object itself, so the
            // parent's own button and label join the lists in this mode.
            UIButton[] btn_list = transform.GetComponentsInChildren<UIButton>();
            SpriteText[] txt_list = transform.GetComponentsInChildren<SpriteText>();
            foreach (UIButton btn in btn_list)
            {
                uibtns.Add(btn.transform);
            }

            foreach (SpriteText txt in txt_list)
            {
                uilabels.Add(txt.transform);
            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                // Only direct children are checked here, and a child carrying both a UIButton and
                // a SpriteText is added to the button list only.
                if(child.GetComponent<UIButton>())
                {
                    uibtns.Add(child);
                }
                else if (child.GetComponent<SpriteText>())
                {
                    uilabels.Add(child);
                }
            }
        }
        
        
    }
	void Update () 
    {
        //if uibtn or radiobtn state is changed
        //change the color of the text
        switch (BtnType)
        {
            case ParentType.UIButton:
                CurrentState = (ControlState)transform.GetComponent<UIButton>().controlState;

                break;
            case ParentType.UIRadioBtn:
                UIRadioBtn rb = transform.GetComponent<UIRadioBtn>();
               // For a radio button, disabled maps to DISABLED (3), selected to ACTIVE (2) and
               // anything else to NORMAL (0); OVER never comes from this branch.
               CurrentState =  (ControlState)(rb.controlIsEnabled ? (rb.Value ? 2 : 0) : 3);
               
                break;

        }

        if (PrevState != CurrentState)
        {
            if (uibtns.Count > 0)
            {
                for (int i = 0; i < uibtns.Count; i++)
                {
                    uibtns[i].GetComponent<UIButton>().SetControlState((UIButton.CONTROL_STATE)CurrentState);
                }
            }

            if (uilabels.Count > 0)
            {
                for (int i = 0; i < uilabels.Count; i++)
                {
                    SpriteText label = uilabels[i].GetComponent<SpriteText>();
                    switch (CurrentState)
                    {
                        case ControlState.ACTIVE:
                            label.SetColor(ACTIVE_COLOR);
                            break;
                        case ControlState.NORMAL:
                            label.SetColor(NORMAL_COLOR);
                            break;
                        case ControlState.DISABLED:
                            label.SetColor(DISABLED_COLOR);
                            break;
                        // OVER leaves each label's colour as it was.
                        case ControlState.OVER:
                            break;
                    }
                }
            }
        }
        // Updated every frame, so a state change is forwarded once, on the frame it first appears.
        PrevState = CurrentState;
	}
    
    public void OnEnable()
    {
        PrevState = ControlState.OVER;
    }
    
    public void OnDisable()
    {
        
    }

}
