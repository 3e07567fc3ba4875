/*
 * Drives a step-by-step image submission flow with two counters: _currentOverAllIndex picks which
 * of the first AllScreens panels is visible, and _currentKYCIndex picks which image step the
 * shared SampleScreen shows. Selecting a card type and then a method advances through
 * BoundOverAllIndex, which past the first panels hands off to ScreenFlow. ScreenFlow configures
 * SampleScreen for the chosen method and step, then advances the step index with
 * BoundCurrentIndex. The Continue button calls ScreenFlow again with the index as it stands when
 * clicked, which opens the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KycFLow : MonoBehaviour
{
    #region variables
    public GameObject[] AllScreens;
    public GameObject SampleScreen;
    public GameObject ImageDisplayObject;
    public GameObject RenderSpace;
    public GameObject ToggleCameraButton;
    public GameObject CaptureNewImageButton;
    public GameObject ContinueButton;
    public GameObject[] DummyExamples;
    /// <summary>
    /// Callback shapes matching CallIngMethod and ScreenFlow, which ScreenFlow passes to
    /// InitKycImageScreen for the action and Continue buttons.
    /// </summary>
    private delegate void ButtonCallBackMethod(string Dummy);
    private delegate void ButtonCallNext(int index);
    public Text Discription;
    public Text Title;
    /// <summary>
    /// BoundOverAllIndex pins this at 1 once the image steps begin, and OnClickOnBack stops it at
    /// 0.
    /// </summary>
    public int _currentOverAllIndex;



    /// <summary>
    /// Current image step, advanced after each screen is set up and clamped to 0 to 3 by
    /// BoundCurrentIndex; it is cast to the screen enums in the switches.
    /// </summary>
    public int _currentKYCIndex;
    public Sceeen_Capture _Nextscreens;
    public Screen_File NextScreen_;
    public Sceeen_Capture _BackScreens;
    /// <summary>
    /// None until OnSelectMethodType chooses Capture or File; ScreenFlow and SetDummyExamples
    /// branch on it.
    /// </summary>
    public SelectionMethod _CurrrentSelectedMethod;
    private Sceeen_Capture[] _ScreensFLowForCapture;
    private Sceeen_Capture[] _ScreensFlowForFile;
    #endregion
    /// <summary>
    /// Resets both counters and the method to None, so the ScreenFlow call here reaches only the
    /// None branch and logs.
    /// </summary>
    private void Start()
    {
        _currentOverAllIndex = 0;
        _currentKYCIndex = 0;
        _Nextscreens = Sceeen_Capture.None;
        _BackScreens = Sceeen_Capture.None;
        _CurrrentSelectedMethod = SelectionMethod.None;
        ScreenFlow(_currentKYCIndex);
    }

    /// <summary>
    /// Being a coroutine, it runs only when started with StartCoroutine. It clears the button's
    /// listeners, waits one frame, then attaches a wrapper that invokes action.
    /// </summary>
    IEnumerator AddListenerToButton(Button bt,System.Action action)
    {
        bt.onClick.RemoveAllListeners();
        yield return null;
        bt.onClick.AddListener(()=> 
        {
            action();
        });
    }
    /// <summary>
    /// Increments the step, then clamps it to 0 to 3. Example: 2 becomes 3; 3 becomes 4 and is
    /// clamped back to 3, so the last step repeats; a negative value is not incremented and is
    /// reset to 0.
    /// </summary>
    void BoundCurrentIndex()
    {
        if(_currentKYCIndex>=0 && _currentKYCIndex < 4)
            _currentKYCIndex++;
        if(_currentKYCIndex >= 3)
        {
            _currentKYCIndex = 3;
        }
        if(_currentKYCIndex<0)
           _currentKYCIndex = 0;
    }

    /// <summary>
    /// Hides every panel, steps the overall index forward, and either shows that panel or, once
    /// past index 1 or already in the image steps, pins the index at 1 and hands control to
    /// ScreenFlow. Example: with both indexes 0, a call moves to 1 and shows AllScreens[1]; the
    /// next call reaches 2, is pinned to 1 and calls ScreenFlow(0).
    /// </summary>
    void BoundOverAllIndex()
    {
        for (int i = 0; i < AllScreens.Length;i++)
        {
            AllScreens[i].SetActive (false);
        }       
        if(_currentOverAllIndex >= 0 && _currentOverAllIndex < AllScreens.Length)
        {
            _currentOverAllIndex++;
             
        }
        if (_currentOverAllIndex<0 || _currentKYCIndex !=0 || _currentOverAllIndex > 1)
        {
            _currentOverAllIndex = 1;
            ScreenFlow(_currentKYCIndex);
            
        }
        else
            AllScreens [_currentOverAllIndex].SetActive (true);
        if (_currentOverAllIndex >= AllScreens.Length)
        {
            _currentOverAllIndex = AllScreens.Length ;
        }
    }
    /// <summary>
    /// Action-button callback set by ScreenFlow; it receives the selection method's name and only
    /// logs it.
    /// </summary>
    void CallIngMethod(string MethodName)
    {
        Debug.LogError("method called"+ MethodName);
        
    }
    void NextScreen()
    {
        
    }
    /// <summary>
    /// With iShow false it hides SampleScreen, records the method and returns without touching the
    /// buttons. Otherwise it sets the texts, shows the camera toggle only for Capture, and swaps
    /// both button listeners; removing the old ones first keeps repeated calls from stacking
    /// handlers.
    /// </summary>
    void InitKycImageScreen(bool iShow,bool isShowImageDisplay,bool isShowRenderSpace,SelectionMethod selectionMethod,ButtonCallBackMethod CallButton=null,ButtonCallNext CallNext=null,string Disc="",string TitleText="",  string ActionButtonName = "",  string ContinueButtonName = ""
        )
    {
        SampleScreen.SetActive(iShow);  
       ToggleCameraButton.SetActive(false);
      
        if(iShow==false)
        {   
            _CurrrentSelectedMethod = selectionMethod;
                return;
        }
        Title.text = TitleText;
        Discription.text = Disc;
        
        if(selectionMethod == SelectionMethod.Capture)
        {
            ToggleCameraButton.SetActive(true);
            CaptureNewImageButton.transform.Find("Text").GetComponent<Text>().text = ActionButtonName;
        }
        else
        {
            CaptureNewImageButton.transform.Find("Text").GetComponent<Text>().text = ActionButtonName;
        }
           
        CaptureNewImageButton.GetComponent<Button>().onClick.RemoveAllListeners();
        ContinueButton.GetComponent<Button>().onClick.RemoveAllListeners();
        SetDummyExamples();
        // The capture button passes the method's name, for example Capture, to CallButton.
        CaptureNewImageButton.GetComponent<Button>().onClick.AddListener(()=> 
        {
            CallButton(selectionMethod.ToString());
        });

        // _currentKYCIndex is read at click time, after ScreenFlow's BoundCurrentIndex has
        // advanced it, so Continue opens the following step.
        ContinueButton.GetComponent<Button>().onClick.AddListener(()=> 
        {
            CallNext(_currentKYCIndex);
        }
        );

        ContinueButton.transform.Find("Text").GetComponent<Text>().text = ContinueButtonName;
        
    }




    /// <summary>
    /// Advances from the card-type panel to the next panel.
    /// </summary>
    public void OnSelectCardType()
    {
        Debug.LogError("OnCard");
        BoundOverAllIndex();    
    }
    /// <summary>
    /// The method is stored before advancing so that, when BoundOverAllIndex reaches ScreenFlow,
    /// the Capture or File branch is taken.
    /// </summary>
    public void OnSelectMethodType(bool Capture)
    {
       


        if (Capture == false)
        {
            _CurrrentSelectedMethod = SelectionMethod.File;
        }
        else
        {
            _CurrrentSelectedMethod = SelectionMethod.Capture;
        }
        BoundOverAllIndex();
    }
   


    /// <summary>
    /// While still in the opening panels (step index 0) it moves the overall index back and shows
    /// that panel. During the image steps it decrements the step index and re-renders through
    /// ScreenFlow, which advances the index again after setting up the screen.
    /// </summary>
    public void OnClickOnBack()
    {
        
        for (int i = 0; i < AllScreens.Length;i++)
        {
            AllScreens[i].SetActive (false);
        }       
        if(_currentOverAllIndex > 0 && _currentOverAllIndex < AllScreens.Length  && _currentKYCIndex==0)
        {
            _currentOverAllIndex--;
        }


        if (_currentOverAllIndex < 0 || _currentKYCIndex != 0 || _currentOverAllIndex > 1)
        {
            ScreenFlow(--_currentKYCIndex);
        }
        else
            AllScreens [_currentOverAllIndex].SetActive (true);
        
         
        // Keeps the overall index from going below 0.
        if (_currentOverAllIndex <= 0)
        {
            _currentOverAllIndex = 0;
        }
    }


    /// <summary>
    /// Sets up SampleScreen for step ScreenIndex under the current method, then advances
    /// _currentKYCIndex. With method None nothing is shown and the index is left unchanged; an
    /// index that matches no case still advances the counter without changing the screen.
    /// </summary>
    void ScreenFlow(int ScreenIndex)
    {
        Debug.LogError("(Sceeen_Capture)ScreenIndex"+(Sceeen_Capture)ScreenIndex);
        if(_CurrrentSelectedMethod == SelectionMethod.Capture)
        {
            switch((Sceeen_Capture)ScreenIndex)
            {
                case Sceeen_Capture.Front:
                     InitKycImageScreen(true,false,false,SelectionMethod.Capture,CallIngMethod,ScreenFlow,"capture the image","KYC00","Capture Image","Continue");
                     break;
                case Sceeen_Capture.Back:
                     InitKycImageScreen(true,false,false,SelectionMethod.Capture,CallIngMethod,ScreenFlow,"fBack_Capture the image","Back_Capture","Back_Capture Image","Continue");
                     break;
                case Sceeen_Capture.Face:
                     InitKycImageScreen(true,false,false,SelectionMethod.Capture,CallIngMethod,ScreenFlow,"Face_Capture the image","Face_Capture","Face_Capture Image","Continue");
                     break;
                
            }
              BoundCurrentIndex();
              
            return;
        }
        if(_CurrrentSelectedMethod == SelectionMethod.File)
        {
            switch((Screen_File)ScreenIndex)
            {
                case Screen_File.Front_File:
                     InitKycImageScreen(true,false,false,SelectionMethod.File,CallIngMethod,ScreenFlow,"front file the image","Front_File","Front_File Image","Continue");
                     break;
                case Screen_File.Back_File:
                     InitKycImageScreen(true,false,false,SelectionMethod.File,CallIngMethod,ScreenFlow,"Back_File the image","Back_File","Back_File Image","Continue");
                     break;                
                 case Screen_File.Face:
                     InitKycImageScreen(true,false,false,SelectionMethod.File,CallIngMethod,ScreenFlow,"Face_File the image","Face_File","Face_File Image","Continue");
                     break;                
                
            }
              BoundCurrentIndex();
            return;
        }
        if(_CurrrentSelectedMethod == SelectionMethod.None)
        {
            Debug.LogError(" ");
        }
    }
                                 
                                   

  /// <summary>
  /// Hides every example, then shows the one at 0, 1 or 2 for the current step and method, so
  /// DummyExamples needs at least three entries. It reads _currentKYCIndex before ScreenFlow
  /// advances it, so the example matches the screen just set up.
  /// </summary>
  void SetDummyExamples()
    {
        for(int i=0;i<DummyExamples.Length;i++)
        {
            DummyExamples[i].SetActive(false);
        }      

         if(_CurrrentSelectedMethod == SelectionMethod.Capture)
        {
            switch((Sceeen_Capture)_currentKYCIndex)
            {
                case Sceeen_Capture.Front:
                     DummyExamples[0].SetActive(true);
                     break;                   
                case Sceeen_Capture.Back:
                     DummyExamples[1].SetActive(true);
                     break;                  
                 case Sceeen_Capture.Face:
                     DummyExamples[2].SetActive(true);
                     break;                
                
            }
              return;
              
        }
        if(_CurrrentSelectedMethod == SelectionMethod.File)
        {
            switch((Screen_File)_currentKYCIndex)
            {
                case Screen_File.Front_File:
                     DummyExamples[0].SetActive(true);
                     break;
                case Screen_File.Back_File:
                     DummyExamples[1].SetActive(true);
                     break;                
                 case Screen_File.Face:
                     DummyExamples[2].SetActive(true);
                     break;                
                
            }
             
                return;
            
        }
        
    }
}
