/*
 * Lets the user lay out chairs along an arc or around a circle and reports each edit to the host
 * as JSON. Each slider copies its value into a paired input field, and most control changes go
 * through CommitData, which sends a ChairArrayMessage to CUserInterface.fnSetChairArray. That
 * message carries a ChangeCirType code: 0 after a diameter edit, 1 after a circle-count change and
 * 2 otherwise. Open asks the host for the allowed ranges. GetChairArrayRangeBack applies a range
 * message and restores saved settings. The confirm button sends the final values through
 * fnSureChairArray, and Close sends fnCancelChairArray.
 */
using DradaVex.messagepack;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;


public class ChairArrayPanel : UIBase {
    /// <summary>
    /// The raw string given to Open, passed unchanged to the host's range request.
    /// </summary>
    public string jsonstr;

    [Header("取消")]
    public Button CloseBtn;
    [Header("确定")]
    public Button SureBtn;

    public Toggle ArcToggle;
    public Toggle CircleToggle;

    public GameObject arcUnSelectGObj;
    public GameObject circleUnSelectGObj;

    public Transform ArcTrans;
    public Transform CircleTrans;

    public Slider ArcNumSlider;
    public InputField ArcNumInput;
    public Slider ArcSpaceSlider;
    public InputField ArcSpaceInput;
    public Slider ArcRadianSlider;
    public InputField ArcRadianInput;
    public Toggle UpTog, DownTog, LeftTog, RightTog;
    public Toggle CircleDiamSelectTog;
    public InputField CircleDiamInput;
    public Slider CircleNumSlider;
    public InputField CircleNumInput;
    public Slider CircleSpaceSlider;
    public InputField CircleSpaceInput;

    /// <summary>
    /// Circle limits taken from the last range reply whose SetCircle is false; turning diameter
    /// mode off restores the count and spacing sliders to these.
    /// </summary>
    public int CirOriginMinDiam, CirOriginMaxDiam, CirOriginMaxNum, CirOriginMinSpace, CirOriginMaxSpace;

    /// <summary>
    /// Count and spacing maxima used while diameter mode is on; circle-only replies can update
    /// them.
    /// </summary>
    public int CirDiamMaxNum, CirDiamMaxSpace;

    /// <summary>
    /// One of "up", "down", "left" or "right", set by the four direction toggles and copied into
    /// every outgoing message.
    /// </summary>
    public string Direction = "right";


    /// <summary>
    /// Wires every control once: buttons, mode and direction toggles, slider-to-input mirroring and
    /// input-to-slider clamping through editEnd.
    /// </summary>
    public override void Init() {
        CloseBtn.onClick.AddListener(delegate () {
            Close();
        });

        SureBtn.onClick.AddListener(delegate () {
            // Slider values are truncated to int, so a slider left on 3.7 is sent as 3.
            ChairArrayMessage msg = new ChairArrayMessage {
                IsArc = ArcToggle.isOn,
                ArcNum = (int)ArcNumSlider.value,
                ArcSpace = (int)ArcSpaceSlider.value,
                ArcRadian = (int)ArcRadianSlider.value,

                CirNum = (int)CircleNumSlider.value,
                CirSpace = (int)CircleSpaceSlider.value
            };
            // A diameter that does not parse is sent as 0, because TryParse leaves temp at 0.
            int temp = 0;
            int.TryParse(CircleDiamInput.text, out temp);
            msg.CirDiam = temp;
            msg.OpenCirDiam = CircleDiamSelectTog.isOn;
            msg.Direction = this.Direction;

            string json = JsonConvert.SerializeObject(msg);
            CUserInterface.userInterface.fnSureChairArray(json);

            // Calls base.Close rather than this.Close, so a confirmed layout does not also send
            // fnCancelChairArray.
            base.Close();
        });

        // The two mode toggles only act when turned on. Each shows the overlay on the other mode's
        // controls and hides its own.
        ArcToggle.onValueChanged.AddListener(delegate (bool isOn) {
            if (ArcToggle.isOn) {
                CommitData(2);
                arcUnSelectGObj.gameObject.SetActive(false);
                circleUnSelectGObj.gameObject.SetActive(true);
            }
        });
        CircleToggle.onValueChanged.AddListener(delegate (bool isOn) {
            if (CircleToggle.isOn) {
                CommitData(2);
                arcUnSelectGObj.gameObject.SetActive(true);
                circleUnSelectGObj.gameObject.SetActive(false);
            }
        });

        // Only the toggle being turned on updates Direction and commits, so a toggle turning off
        // sends nothing.
        UpTog.onValueChanged.AddListener(delegate (bool b) {
            if (UpTog.isOn) {
                Direction = "up";
                CommitData(2);
            }
        });
        DownTog.onValueChanged.AddListener(delegate (bool b) {
            if (DownTog.isOn) {
                Direction = "down";
                CommitData(2);
            }
        });
        LeftTog.onValueChanged.AddListener(delegate (bool b) {
            if (LeftTog.isOn) {
                Direction = "left";
                CommitData(2);
            }
        });
        RightTog.onValueChanged.AddListener(delegate (bool b) {
            if (RightTog.isOn) {
                Direction = "right";
                CommitData(2);
            }
        });

        // Moving a slider rewrites its input text and commits. editEnd sets slider.value, so a
        // typed value also reaches CommitData through this listener.
        ArcNumSlider.onValueChanged.AddListener(delegate (float f) {
            ArcNumInput.text = ArcNumSlider.value.ToString();
            CommitData(2);
        });
        ArcNumInput.onEndEdit.AddListener(delegate (string s) {
            editEnd(ArcNumInput, ArcNumSlider);
        });
        ArcSpaceSlider.onValueChanged.AddListener(delegate (float f) {
            ArcSpaceInput.text = ArcSpaceSlider.value.ToString();
            CommitData(2);
        });
        ArcSpaceInput.onEndEdit.AddListener(delegate (string s) {
            editEnd(ArcSpaceInput, ArcSpaceSlider);
        });
        ArcRadianSlider.onValueChanged.AddListener(delegate (float f) {
            ArcRadianInput.text = ArcRadianSlider.value.ToString();
            CommitData(2);
        });
        ArcRadianInput.onEndEdit.AddListener(delegate (string s) {
            editEnd(ArcRadianInput, ArcRadianSlider);
        });

        // Diameter mode swaps the count and spacing limits. It uses a minimum spacing of 0 and the
        // maxima from the last range reply, and switching back restores the original range.
        CircleDiamSelectTog.onValueChanged.AddListener(delegate (bool a) {
            if (CircleDiamSelectTog.isOn) {
                CircleDiamInput.gameObject.SetActive(true);
                CircleSpaceSlider.minValue = 0;

                CircleNumSlider.maxValue = CirDiamMaxNum;
                CircleSpaceSlider.maxValue = CirDiamMaxSpace;
            } else {
                CircleDiamInput.gameObject.SetActive(false);
                CircleSpaceSlider.minValue = CirOriginMinSpace;

                CircleNumSlider.maxValue = CirOriginMaxNum;

                CircleSpaceSlider.maxValue = CirOriginMaxSpace;
            }
        });

        // Clamps the typed diameter to CirOriginMinDiam..CirOriginMaxDiam with a tip. With a range
        // of 100-1000, "50" becomes 100 and "abc" parses to 0 and also becomes 100.
        CircleDiamInput.onEndEdit.AddListener(delegate (string s) {
            int temp = 0;
            int.TryParse(CircleDiamInput.text, out temp);
            if (temp < CirOriginMinDiam) {
                string TempStr = string.Format("{0}:{1}-{2}", MultilingualController.GetLocalizationStringByKey("输入限制范围") ,this.CirOriginMinDiam, this.CirOriginMaxDiam);
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(TempStr, 2.5f);
                temp = CirOriginMinDiam;
            }

            if (temp > CirOriginMaxDiam) {
                string TempStr = string.Format("{0}:{1}-{2}", MultilingualController.GetLocalizationStringByKey("输入限制范围"), this.CirOriginMinDiam, this.CirOriginMaxDiam);
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(TempStr, 2.5f);
                temp = CirOriginMaxDiam;
            }

            CircleDiamInput.text = temp.ToString();
            // Code 0 tells the host the diameter changed. A circle-only reply with ChangeCirType 0
            // then updates the diameter-mode maxima.
            CommitData(0);
        });
        CircleNumSlider.onValueChanged.AddListener(delegate (float f) {
            CircleNumInput.text = CircleNumSlider.value.ToString();
            // Circle count uses code 1, unlike the other sliders, which use 2.
            CommitData(1);
        });
        CircleNumInput.onEndEdit.AddListener(delegate (string s) {
            editEnd(CircleNumInput, CircleNumSlider);
        });
        CircleSpaceSlider.onValueChanged.AddListener(delegate (float f) {
            CircleSpaceInput.text = CircleSpaceSlider.value.ToString();
            CommitData(2);
        });
        CircleSpaceInput.onEndEdit.AddListener(delegate (string s) {
            editEnd(CircleSpaceInput, CircleSpaceSlider);
        });
    }

    /// <summary>
    /// Applies a typed value to its slider, clamped to the slider's range with a four-second tip.
    /// For a 2-20 slider, "25" sets 20 and "abc" parses to 0 and sets 2.
    /// </summary>
    private void editEnd(InputField field ,Slider slider) {
        if(field == null || slider == null) {
            return;
        }
        // An empty field just shows the current slider value again and leaves the slider
        // unchanged.
        if (string.IsNullOrEmpty(field.text)) {
            field.text = slider.value.ToString();
            return;
        }
        int temp = 0;
        int.TryParse(field.text, out temp);
        if (temp > slider.maxValue) {
            string TempStr = string.Format("{0}:{1}-{2}", MultilingualController.GetLocalizationStringByKey("输入限制范围"), slider.minValue, slider.maxValue);
            UIBaseManger.GetWindow<AlertFailTipPanel>().ShowTipsMessgae(TempStr, 4);
            slider.value = slider.maxValue;
            return;
        }
        if (temp < slider.minValue) {
            string TempStr = string.Format("{0}:{1}-{2}", MultilingualController.GetLocalizationStringByKey("输入限制范围"), slider.minValue, slider.maxValue);
            UIBaseManger.GetWindow<AlertFailTipPanel>().ShowTipsMessgae(TempStr, 4);
            slider.value = slider.minValue;
            return;
        }
        // An in-range value goes straight to the slider. If it differs from the current value, the
        // slider listener rewrites the text and commits.
        slider.value = temp;
    }

    /// <summary>
    /// Marks the panel as a popup and asks the host for the ranges, passing the opening string on.
    /// </summary>
    public override void Open(string str) {
        base.Open(str);
        this.jsonstr = str;
        IsPopup = true;
        CUserInterface.userInterface.fnGetChairArrayRange(this.jsonstr);
    }

    /// <summary>
    /// Handles a range reply in two forms. When SetCircle is false it resets every range and
    /// restores all saved values. When SetCircle is true it only refreshes direction and the circle
    /// diameter-mode state.
    /// </summary>
    public void GetChairArrayRangeBack(string json) {
        ChairArrayRangeMessage msg = JsonConvert.DeserializeObject<ChairArrayRangeMessage>(json);
        // Full reset: every slider range comes from the message, and the original circle limits
        // are stored for the diameter toggle.
        if (!msg.SetCircle) {
            ArcNumSlider.minValue = msg.ArcNumMin;
            ArcNumSlider.maxValue = msg.ArcNumMax;
            ArcSpaceSlider.minValue = msg.ArcSpaceMin;
            ArcSpaceSlider.maxValue = msg.ArcSpaceMax;
            ArcRadianSlider.minValue = msg.ArcRadianMin;
            ArcRadianSlider.maxValue = msg.ArcRadianMax;

            CircleNumSlider.minValue = msg.CircleNumMin;
            CircleNumSlider.maxValue = msg.CircleNumMax;
            CircleSpaceSlider.minValue = msg.CircleSpaceMin;
            CircleSpaceSlider.maxValue = msg.CircleSpaceMax;

            CirOriginMinDiam = msg.CircleDiamMin;
            CirOriginMaxDiam = msg.CircleDiamMax;

            CirOriginMaxNum = msg.CircleNumMax;
            CirOriginMaxSpace = msg.CircleSpaceMax;
            CirOriginMinSpace = msg.CircleSpaceMin;
            // Until a circle-only reply arrives, diameter mode uses the same maxima as normal
            // mode.
            CirDiamMaxNum = msg.CircleNumMax;
            CirDiamMaxSpace = msg.CircleSpaceMax;

            if (msg.msg != null) {
                // The diameter toggle is set before the circle values, so its handler has already
                // swapped the slider limits when the values are clamped into them.
                CircleDiamSelectTog.isOn = msg.msg.OpenCirDiam;

                CircleNumSlider.value = msg.msg.CirNum;
                CircleNumInput.text = msg.msg.CirNum.ToString();

                CircleSpaceSlider.value = msg.msg.CirSpace;
                CircleSpaceInput.text = msg.msg.CirSpace.ToString();

                CircleDiamInput.text = msg.msg.CirDiam.ToString();

                ArcNumSlider.value = msg.msg.ArcNum;
                ArcNumInput.text = msg.msg.ArcNum.ToString();

                ArcSpaceSlider.value = msg.msg.ArcSpace;
                ArcSpaceInput.text = msg.msg.ArcSpace.ToString();

                ArcRadianSlider.value = msg.msg.ArcRadian;
                ArcRadianInput.text = msg.msg.ArcRadian.ToString();

                // Any Direction other than "up", "down" or "left", including null, selects the
                // right toggle.
                switch (msg.msg.Direction) {
                    case "up":
                    UpTog.isOn = true;
                    break;
                    case "down":
                    DownTog.isOn = true;
                    break;
                    case "left":
                    LeftTog.isOn = true;
                    break;
                    default:
                    RightTog.isOn = true;
                    break;
                }
                if (msg.msg.IsArc) {
                    ArcToggle.isOn = true;
                } else {
                    CircleToggle.isOn = true;
                }
                // Passes the saved message object back in. CommitData overwrites its
                // control-driven fields from the restored controls and keeps any others.
                CommitData(2, msg.msg);
            } else {
                // With no saved settings, only the default direction is applied.
                RightTog.isOn = true;
            }
        } else {
            // Circle-only reply: slider ranges are left alone, apart from the diameter-mode
            // maxima.
            if (msg.msg != null) {
                switch (msg.msg.Direction) {
                    case "up":
                    UpTog.isOn = true;
                    break;
                    case "down":
                    DownTog.isOn = true;
                    break;
                    case "left":
                    LeftTog.isOn = true;
                    break;
                    default:
                    RightTog.isOn = true;
                    break;
                }

                // With diameter mode off, the new maxima are only stored and shown the next time
                // the diameter toggle turns on.
                if (!msg.msg.OpenCirDiam) {
                    CircleDiamInput.text = msg.msg.CirDiam.ToString();

                    CirDiamMaxNum = msg.CircleNumMax;
                    CirDiamMaxSpace = msg.CircleSpaceMax;
                } else {
                    // Removes the slider listeners while the sliders are set from the reply, so
                    // these assignments do not commit and start another round with the host. The
                    // same handlers as in Init are added back afterwards.
                    CircleNumSlider.onValueChanged.RemoveAllListeners();
                    CircleSpaceSlider.onValueChanged.RemoveAllListeners();

                    // Only a reply to a diameter edit (code 0) changes the count and spacing
                    // maxima.
                    if (msg.msg.ChangeCirType == 0) {
                        CirDiamMaxNum = msg.CircleNumMax;
                        CirDiamMaxSpace = msg.CircleSpaceMax;
                        CircleNumSlider.maxValue = CirDiamMaxNum;
                        CircleSpaceSlider.maxValue = CirDiamMaxSpace;
                    }

                    CircleNumSlider.value = msg.msg.CirNum;
                    // Negative spacing from the host is shown and applied as 0.
                    CircleSpaceSlider.value = (msg.msg.CirSpace > 0) ? msg.msg.CirSpace : 0;
                    CircleNumInput.text = msg.msg.CirNum.ToString();
                    CircleSpaceInput.text = msg.msg.CirSpace > 0 ? msg.msg.CirSpace.ToString() : "0";

                    CircleNumSlider.onValueChanged.AddListener(delegate (float f) {
                        CircleNumInput.text = CircleNumSlider.value.ToString();
                        CommitData(1);
                    });
                    CircleSpaceSlider.onValueChanged.AddListener(delegate (float f) {
                        CircleSpaceInput.text = CircleSpaceSlider.value.ToString();
                        CommitData(2);
                    });

                    // After a diameter edit, one follow-up commit with code 1 reports the count
                    // that now fits the new limits.
                    if (msg.msg.ChangeCirType == 0) {
                        CommitData(1);
                    }
                }


            } else {
                RightTog.isOn = true;
            }
        }
    }

    /// <summary>
    /// Builds the outgoing message from the current control state, reusing msg when one is given.
    /// The diameter is parsed from its text, and 0 is used when the text does not parse.
    /// </summary>
    public void CommitData(int ChangeCirType = 2 ,ChairArrayMessage msg = null) {
        if(msg == null) {
            msg = new ChairArrayMessage();
        }
        msg.IsArc = ArcToggle.isOn;
        msg.Direction = this.Direction;

        msg.ArcNum = (int)ArcNumSlider.value;
        msg.ArcSpace = (int)ArcSpaceSlider.value;
        msg.ArcRadian = (int)ArcRadianSlider.value;

        msg.CirNum = (int)CircleNumSlider.value;
        msg.CirSpace = (int)CircleSpaceSlider.value;

        int temp = 0;
        int.TryParse(CircleDiamInput.text, out temp);
        msg.CirDiam = temp;
        msg.OpenCirDiam = CircleDiamSelectTog.isOn;

        // Defaults to 2, so callers that pass nothing report a general change.
        msg.ChangeCirType = ChangeCirType;

        string json = JsonConvert.SerializeObject(msg);
        CUserInterface.userInterface.fnSetChairArray(json);
    }

    /// <summary>
    /// Cancelling or closing tells the host to drop the pending layout.
    /// </summary>
    public override void Close() {
        base.Close();
        CUserInterface.userInterface.fnCancelChairArray();
    }




}
