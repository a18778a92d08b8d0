/*
 * Handles pinch zoom and tap input for the 2D floor plan editor. A pinch changes curScaleSize by
 * an eighth of its current value, limited to the platform's minimum and maximum. It then updates
 * the camera scale slider and, when the plan lies inside the background limits, passes the new
 * scale on. setCurHouseAnParentScale applies curScaleSize to houseAnParent and scales labels,
 * borders, points and closing buttons by its inverse, so they keep roughly the same on-screen size
 * at any zoom. isOutBGBorder checks houseParent against limits that grow with the scale, and can
 * push it back inside. OnTap runs a long chain of early-return guards and then dispatches by mode:
 * room drawing, rectangle drawing, or selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aspose.Slides.Charts;
using CustomWidgets;
using LantaviaUnityShare;
using LantaviaUnityShare.Stairs;
using DG.Tweening;
using HighlightingSystem;
using HouseDrawInSense;
using Newtonsoft.Json;
using QD;
using QDFrameWork.UI;
using Sense.Smart;
using SenseArEngine;
using SenseMapTool;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using static RoodDrawLine3DScript;
using static RoomParams;
using static ShareMethods;
using static xmlDate;
using static LantaviaUnityShare.ConstantTool;
using static DrawRoomScript;
using Button = UnityEngine.UI.Button;
using Material = UnityEngine.Material;
using Random = System.Random;


public partial class DrawRoomScript : MonoBehaviour
{
	/// <summary>
	/// Zooms the 2D plan by one step per pinch event; all bail-outs happen before curScaleSize is
	/// touched.
	/// </summary>
	private void MyOnPinchMove(PinchGesture gesture)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove start ");

		// While products are being added to a group, pinching does nothing.
		if (ShareMethods.shareMethods.isAddProductGroup)
		{
			return;
		}

		// On phones, a visible slider drawing tip blocks zooming.
		if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
		{
			if (MobileUIManager.GetWindow<MobileTipPanel>() != null)
			{
				if (MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.activeSelf)
				{
					return;
				}
			}
		}

		// The step is proportional to the current scale, so zooming in multiplies by 9/8 and
		// zooming out by 7/8. The two are not inverses: 1.0 goes to 1.125 and back to about 0.984.
		scaleChangeNum = curScaleSize / 8;
		// A Delta of exactly zero falls into the else branch and shrinks the plan.
		if (gesture.Delta > 0) //正向滑动
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove 1 ");
			// Example: with curScaleSize 0.8 the step is 0.1; if the maximum were 0.85, the result
			// would clamp to 0.85 rather than 0.9.
			if ((curScaleSize + scaleChangeNum) >= PlatformDefaultValue.maxScaleSize)
			{
				curScaleSize = PlatformDefaultValue.maxScaleSize;
			}
			else
			{
				curScaleSize = curScaleSize + scaleChangeNum;
			}
		}
		else
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove 2 ");
			if ((curScaleSize - scaleChangeNum) <= PlatformDefaultValue.minScaleSize)
			{
				curScaleSize = PlatformDefaultValue.minScaleSize;
			}
			else
			{
				curScaleSize = curScaleSize - scaleChangeNum;
			}
		}

		///////////////////////////调整房子大小//////////////////////////

		UIBaseManger.GetWindow<SetCameraScalePanel>().
			SetInitValue(curScaleSize, PlatformDefaultValue.minScaleSize, PlatformDefaultValue.maxScaleSize);
		// The field is overwritten with a tenth of the new scale after use; any later reader of
		// scaleChangeNum sees this value, not the eighth used above.
		scaleChangeNum = (curScaleSize / 10);

		// The check runs with isMove false, so nothing is moved here. When the plan is outside the
		// limits, the slider already shows the new value, but the scale is not passed on.
		if (isOutBGBorder(curScaleSize, false))
		{
			// as the slider zooms: the plan's anchor goes into the zoom pivot, which takes the new scale
			SlidersetCur2DDisplayScalebegin(curScaleSize);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove end ");
		}
	}

	/// <summary>
	/// Applies curScaleSize uniformly to houseAnParent and copies its position and scale onto
	/// BGanchor. Every overlay element is given 1/scale, so a plan at scale 2 draws its labels at
	/// 0.5 and they appear unchanged on screen. A curScaleSize of zero would make the inverse
	/// infinite.
	/// </summary>
	public void setCurHouseAnParentScale()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale start ");
		houseAnParent.localScale = new Vector3(curScaleSize, curScaleSize, curScaleSize);
		BGanchor.transform.position = houseAnParent.position;
		BGanchor.transform.localScale = houseAnParent.localScale;

		float changeScaleSize = 1 / houseAnParent.localScale.x;

		// numScale keeps the inverse scale for code outside this method.
		numScale = changeScaleSize;
		// Walks every child of the lines container. Selection-state helpers and inactive children
		// are skipped and keep their current scale.
		for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
		{
			GameObject lObj = GlobalObject.lines.transform.GetChild(i).gameObject;
			if (lObj.name == "wall_choosestate" || !lObj.activeSelf
			                                    || lObj.name == "ChooesWallState")
			{
			}
			else
			{
				if (lObj.name == "WallSelectAlertGObj(Clone)")
				{
					// The wall-select alert keeps a negative Y so it stays mirrored after
					// rescaling.
					lObj.transform.localScale = new Vector3(changeScaleSize, -changeScaleSize, changeScaleSize);
				}
				else
				{
					// Every other active line child is expected to have a Sprite_B holding a
					// UILabel, plus Border1 and Border2 children. If one is missing, Find returns
					// null and the following member access throws.
					UILabel lineLabel =
						lObj.transform.Find("Sprite_B").GetComponentInChildren<UILabel>();
					GameObject border1 = lObj.transform.Find("Border1").gameObject;
					GameObject border2 = lObj.transform.Find("Border2").gameObject;
					// A negative label Y marks a flipped line. The sign is kept on the label and
					// the borders so the flip survives the rescale. Borders change only in Y, so
					// their length along the line stays the same while their thickness is
					// counter-scaled.
					if (lineLabel.transform.localScale.y < 0) //翻转了的线条
					{
						border1.transform.localScale = new Vector3(1, -changeScaleSize, 1);
						border2.transform.localScale = new Vector3(1, -changeScaleSize, 1);
						lineLabel.transform.localScale = new Vector3(changeScaleSize, -changeScaleSize, changeScaleSize);
					}
					else
					{
						border1.transform.localScale = new Vector3(1, changeScaleSize, 1);
						border2.transform.localScale = new Vector3(1, changeScaleSize, 1);
						lineLabel.transform.localScale = new Vector3(changeScaleSize, changeScaleSize, changeScaleSize);
					}
				}
			}
		}

		//调整分割线
		FurnitureMarginLine.Instance.changeNumScale(changeScaleSize);

		//调整收纳柜标尺
		FurnitureSize2D.Instance.changeNumScale(changeScaleSize);
		
		//调整标尺
		ShareMethods.shareMethods.distanceLineController.changeNumScale(changeScaleSize);

		// The same inverse scale is then pushed to margin lines, cabinet rulers and the distance
		// ruler, and below to wall and room labels.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale 1 ");

		//调整墙体标签和房间文字大小
		foreach (RoomDto md in ShareMethods.currentProgramData.RoomList)
		{
			// Null rooms and rooms with DeleteStatus 1 are skipped, so labels of deleted rooms are
			// left as they were.
			if (md == null)
			{
				continue;
			}

			if (md.DeleteStatus == 1)
			{
				continue;
			}

			// Each wall GUID is resolved to its data and then its GameObject; a GUID with no data
			// or no object is skipped.
			foreach (string md1 in md.WallGUIDList)
			{
				RoomWallDto wallData = ShareMethods.GetWallDataByGUID(md1);
				if (wallData != null)
				{
					GameObject _wallGObj = ShareMethods.GetWallGObj(wallData);
					if (_wallGObj != null)
					{
						UILabel lineLabel =
							_wallGObj.transform.Find("Sprite_B").gameObject.GetComponentInChildren<UILabel>();
						// A negative Y on a flipped wall label is kept, matching the loop above.
						lineLabel.transform.localScale = new Vector3(changeScaleSize,
							lineLabel.transform.localScale.y < 0 ? -changeScaleSize : changeScaleSize, changeScaleSize);
					}
				}
			}

			// All three room text labels get the same inverse scale. The room object must have
			// AreaLabel, NameLabel and NameAndAreaLabel children, or Find returns null and the
			// access throws.
			GameObject roomGObj = ShareMethods.GetFloorGObj(md.gUID);
			if (roomGObj != null)
			{
				roomGObj.transform.Find("AreaLabel").gameObject.transform.localScale =
					new Vector3(changeScaleSize, changeScaleSize, changeScaleSize); //房间面积文字
				roomGObj.transform.Find("NameLabel").gameObject.transform.localScale =
					new Vector3(changeScaleSize, changeScaleSize, changeScaleSize); //房间名称文字
				roomGObj.transform.Find("NameAndAreaLabel").gameObject.transform.localScale =
					new Vector3(changeScaleSize, changeScaleSize, changeScaleSize); //房间名字和面积的文字
			}
		}

		// Passing null for both arguments makes set2DPointScale rescale every tagged point under
		// GlobalObject.points.
		set2DPointScale(null, null);
		setBiHeBtnScale();

		DrawLineTo2D.current.refreshWallSize(Vector2.zero, true); //刷新墙体大小

		DrawLineTo2D.current.refreshDoorWallSize();

		// Unlike the overlays above, the wall-within display and the CAD parent receive
		// curScaleSize itself rather than its inverse.
		WallWithinController.current.setWallWithinDisplayScale(curScaleSize);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale end ");
		//设置CAD的缩放比例。

		CADParentGObj.changeSize(curScaleSize);
	}

	/// <summary>
	/// Counter-scales only the children of ClosingButton2DParent tagged "ClosingBtn"; other
	/// children are left alone.
	/// </summary>
	public void setBiHeBtnScale()
	{
		float changeScaleSize = 1 / houseAnParent.localScale.x;
		for (int i = 0;
		     i < CustomDrawCreateObj.instance.ClosingButton2DParent.transform.childCount;
		     i++)
		{
			GameObject cbObj = CustomDrawCreateObj.instance.ClosingButton2DParent.transform.GetChild(i).gameObject;
			if (cbObj.CompareTag("ClosingBtn"))
			{
				cbObj.transform.localScale = new Vector3(changeScaleSize, changeScaleSize, changeScaleSize);
			}
		}
	}

	/// <summary>
	/// Counter-scales 2D point markers. With gObjs null, it rescales every child of
	/// GlobalObject.points tagged "Point" or "DragingPoint"; otherwise only the listed objects,
	/// with null entries skipped. pointGobj, if given, is rescaled either way.
	/// </summary>
	public void set2DPointScale(List<GameObject> gObjs, GameObject pointGobj)
	{
		float changeScaleSize = 1 / houseAnParent.localScale.x;
		// The selection marker is rescaled only while active and while the inverse is at least
		// 0.3, that is, a plan scale up to about 3.33. Past that it keeps its last size instead of
		// shrinking further.
		if (GlobalObject.pointChooseState.activeSelf && changeScaleSize >= 0.3f)
		{
			GlobalObject.pointChooseState.transform.localScale
				= new Vector3(changeScaleSize, changeScaleSize, changeScaleSize);
		}

		if (pointGobj != null)
		{
			pointGobj.transform.localScale = new Vector3(changeScaleSize, changeScaleSize, changeScaleSize);
		}

		if (gObjs == null)
		{
			for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
			{
				GameObject pObj = GlobalObject.points.transform.GetChild(i).gameObject;
				if (pObj != null)
				{
					if (pObj.CompareTag("Point") || pObj.CompareTag("DragingPoint"))
					{
						pObj.transform.localScale =
							new Vector3(changeScaleSize, changeScaleSize, changeScaleSize);
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < gObjs.Count; i++)
			{
				GameObject pObj = gObjs[i];
				if (pObj != null)
				{
					pObj.transform.localScale = new Vector3(changeScaleSize, changeScaleSize, changeScaleSize);
				}
			}
		}
	}

	/// <summary>
	/// Returns true when houseParent's local position is inside the allowed region for cScaleSize,
	/// and false when it is past any edge.
	/// </summary>
	public bool isOutBGBorder(float cScaleSize, bool isMove)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder start ");
		// The limits widen linearly with how far the scale is above the minimum. At the minimum, x
		// and y must stay between -6000 and 6500. At minimum plus 0.1, the right and top limits
		// become 11013.5 and the left and bottom limits -10500.
		float xMaxRightLimit = ((cScaleSize - PlatformDefaultValue.minScaleSize) * 45135) + 6500;
		float xMinLeftLimit = ((cScaleSize - PlatformDefaultValue.minScaleSize) * -45000) + -6000;
		float yMinDownLimit = ((cScaleSize - PlatformDefaultValue.minScaleSize) * -45000) + -6000;
		float yMaxUpLimit = ((cScaleSize - PlatformDefaultValue.minScaleSize) * 45135) + 6500;

		// Edges are tested in the order right, left, top, bottom, and only the first one crossed
		// is corrected in a single call. A position past both a side and the top is fixed in x
		// only. The comparisons differ: the left edge uses a strict <, the others include
		// equality.
		if (houseParent.transform.localPosition.x >=
		    xMaxRightLimit)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 1 ");
			if (isMove)
			{
				// With isMove set, the position is placed 100 units inside the crossed limit; the
				// other axis and z are kept.
				houseParent.transform.localPosition = new Vector3(xMaxRightLimit - 100,
					houseParent.transform.localPosition.y, houseParent.transform.localPosition.z);
			}

			return false;
		}
		else if (houseParent.transform.localPosition.x <
		         xMinLeftLimit)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 2 ");
			if (isMove)
			{
				houseParent.transform.localPosition = new Vector3(xMinLeftLimit + 100,
					houseParent.transform.localPosition.y, houseParent.transform.localPosition.z);
			}

			return false;
		}
		else if (houseParent.transform.localPosition.y >=
		         yMaxUpLimit)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 3 ");
			if (isMove)
			{
				houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x,
					yMaxUpLimit - 100, houseParent.transform.localPosition.z);
			}

			return false;
		}
		else if (houseParent.transform.localPosition.y <=
		         yMinDownLimit)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 4 ");
			if (isMove)
			{
				houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x,
					yMinDownLimit + 100, houseParent.transform.localPosition.z);
			}

			return false;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder end ");
		return true;
	}

	/// <summary>
	/// Restores the chosen point's collider to the default pointBoxSize with depth 15, and parks
	/// the selection marker at x 100000 to move it out of view. Nothing happens if the point has no
	/// BoxCollider. currentChoosePoint itself is not cleared here.
	/// </summary>
	public void clearCurChosePoint()
	{
		if (currentChoosePoint != null)
		{
			BoxCollider _bc = currentChoosePoint.GetComponent<BoxCollider>();
			if (_bc != null)
			{
				_bc.size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15);
				GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
			}
		}
	}

	/// <summary>
	/// Deselects the current wall. It clears related highlights, restores its colours, re-tags and
	/// resizes its hit box, hides the wall marker and finally nulls currentChooseWall. A null
	/// currentChooseWall returns at once.
	/// </summary>
	public void clearCurChooseWall()
	{
		ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall start ");
		if (currentChooseWall == null)
		{
			return;
		}

		WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
		// In facsimile mode with ProviderVersion 2, a UITexture gets facsimileWallColor and a
		// Renderer gets defaulttWallColor_2D. Outside facsimile mode with version 2, the UITexture
		// gets defaultWallColor instead. Every other case sets the renderer to defaultWallColor.
		if (facsimileState)
		{
			ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 1 ");
			if (ShareMethods.currentProgramData.ProviderVersion == 2)
			{
				if (currentChooseWall != null && currentChooseWall.GetComponent<UITexture>() != null)
				{
					currentChooseWall.GetComponent<UITexture>().color = facsimileWallColor;
				}

				if (currentChooseWall != null && currentChooseWall.GetComponent<Renderer>() != null &&
				    currentChooseWall.GetComponent<Renderer>().material != null)
				{
					currentChooseWall.GetComponent<Renderer>().material.color = defaulttWallColor_2D;
				}
			}
			else if (currentChooseWall != null && currentChooseWall.GetComponent<Renderer>() != null &&
			         currentChooseWall.GetComponent<Renderer>().material != null)
			{
				currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor;
			}
		}
		else if (ShareMethods.currentProgramData.ProviderVersion == 2)
		{
			ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 2 ");
			if (currentChooseWall != null && currentChooseWall.GetComponent<UITexture>() != null)
			{
				currentChooseWall.GetComponent<UITexture>().color = defaultWallColor;
			}

			if (currentChooseWall != null && currentChooseWall.GetComponent<Renderer>() != null &&
			    currentChooseWall.GetComponent<Renderer>().material != null)
			{
				currentChooseWall.GetComponent<Renderer>().material.color = defaulttWallColor_2D;
			}
		}
		else if (currentChooseWall != null && currentChooseWall.GetComponent<Renderer>() != null &&
		         currentChooseWall.GetComponent<Renderer>().material != null)
		{
			currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor;
		}

		// The "BOX" child carries the wall's collider. Its tag goes back to "Wall" so later taps
		// treat it as an ordinary wall.
		GameObject boxObj = ShareMethods.GetSubGameObjectBySubName(currentChooseWall, "BOX");
		if (boxObj != null && boxObj.GetComponent<BoxCollider>() != null)
		{
			boxObj.tag = "Wall";
			ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 3 ");
			BoxCollider _bc = boxObj.GetComponent<BoxCollider>();
			if (_bc != null)
			{
				// The wall GameObject's name is used as its GUID. The collider height becomes
				// twice the wall thickness, or wallLabelHeight when no data is found. Z is set to
				// 0 and the X length is kept.
				RoomWallDto _wallDto = GetWallDataByGUID(currentChooseWall.name);
				if (_wallDto != null)
				{
					_bc.size = new Vector3(_bc.size.x, (float)_wallDto.thickness * 2, 0);
				}
				else
				{
					_bc.size = new Vector3(_bc.size.x, PlatformDefaultValue.wallLabelHeight, 0);
				}
			}

			if (GlobalObject.wallChooseState != null)
			{
				GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
			}
		}


		currentChooseWall = null;
		ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall end ");
	}


	/// <summary>
	/// Retries a tap one frame later. isWaitDragEnd is true during the retried OnTap, so the
	/// repeat-tap filter there does not drop it. The tap is processed only if both the canvas move
	/// and the drag have ended by then.
	/// </summary>
	private IEnumerator waitDragEnd(TapGesture gesture)
	{
		yield return new WaitForEndOfFrame();
		isWaitDragEnd = true;
		if (!isMoveCanvas && !isBeginDrag)
		{
			OnTap(gesture);
		}

		isWaitDragEnd = false;
	}

	/// <summary>
	/// Entry point for a single tap on the 2D view. A chain of guards (model view open, replace
	/// view open, repeat tap, iPad draw mode, panorama, mouse wheel, UGUI click, forced wall
	/// length, fast load, pause, scanning, long press, grouping, pinch or 3D) can end it early.
	/// What remains runs in room-drawing, rectangle-drawing or selection mode.
	/// </summary>
	void OnTap(TapGesture gesture)
	{
		if (myMobelSingleModelUIScript != null && myMobelSingleModelUIScript.displayMyView)
		{
			return;
		}

		if (CSencesController.Instance.IsOpenRelplacView)
		{
			return;
		}

		t2 = Time.realtimeSinceStartup;
		// A tap under 0.25 s after the last one and closer than tapPointDistanceNum is dropped,
		// but the time and position are still updated. Taps at 1.00, 1.20 and 1.40 s in one spot
		// are all dropped after the first, because each one resets t1.
		if (!isWaitDragEnd && t2 - t1 < 0.25 && Vector2.Distance(LastTapgesture, gesture.Position) < ShareMethods.tapPointDistanceNum)

		{
			LastTapgesture = gesture.Position;
			t1 = t2;
			return;
		}

		LastTapgesture = gesture.Position;
		t1 = t2;
		if (ShareMethods.curDeviceType == MyDeviceType.iPad && HouseUIManger.Instance.DrawWay_iPad.State)
		{
			return;
		}

		if (cHouse3D.quanJingObj.activeSelf)
		{
			return;
		}

		if (isMouseScrollWhell)
		{
			return;
		}

		if (PanelManger.IsClickOnUGUI)
		{
			return;
		}

		// A pending LoadingBox2D is dropped on every tap that gets this far.
		if (DrawLineTo2D.current.LoadingBox2D != null)
		{
			DrawLineTo2D.current.LoadingBox2D = null;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap start ");
		if (AccurateDrawShareMathods.current.isForceSetwalllength)
		{
			return;
		}

		ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom 1111");
		if (FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 1 ");
		if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
		{
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 2 ");
		// The tap that ends a long press is consumed and clears the flag, so it does not act as a
		// normal tap.
		if (curIsLongPress)
		{
			curIsLongPress = false;
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 3 ");
		// In product-group mode the tap adds the product under the finger and goes no further.
		if (ShareMethods.shareMethods.isAddProductGroup)
		{
			DrawLineTo2D.current.onTapAddProductToGroup(gesture.Position);
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 4 ");
		if ((isPinch && gesture.Fingers.Count >= 2) || ShareMethods.is3D)
		{
			return;
		}


		// On phones and iPad, a tap during a drag or canvas move continues through the rest of
		// this method.
		if (isMoveCanvas || isBeginDrag)
		{
			// On desktop and WebGL, a tap that arrives during a drag is retried after the frame.
			// Processing of this call stops there.
			if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS ||
			    ShareMethods.curDeviceType == MyDeviceType.WebGL)
			{
				StartCoroutine(waitDragEnd(gesture));
				return;
			}
		}

		// A tap that follows selecting a margin line only clears that flag.
		if (FurnitureMarginLine.Instance.isSelectMargineLine)
		{
			FurnitureMarginLine.Instance.isSelectMargineLine = false;
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 5 ");
		// On iPad, desktop or web, or whenever room drawing is off, this asks the host to close
		// its UI ("2"). It is skipped when the hit is part of a margin line or a line prefab, or,
		// on phones, a point, a wall, or a floor while 2D and 3D are locked. && binds tighter than
		// ||, so the phone test applies only to the point/wall and floor clauses.
		if (!facsimileStart && !ShareMethods.shareMethods.isAddProductGroup &&
		    !CHouse3D.cHouse3D.isSetCloudLight)
		{
			if (ShareMethods.curDeviceType == MyDeviceType.iPad ||
			    ShareMethods.curDeviceType == MyDeviceType.Windows ||
			    ShareMethods.curDeviceType == MyDeviceType.MacOS ||
			    ShareMethods.curDeviceType == MyDeviceType.WebGL || !isDrawRoom)
			{
				if (UICamera.lastHit.collider != null)
				{
					if ((UICamera.lastHit.collider.transform.parent.parent != null &&
					     UICamera.lastHit.collider.transform.parent.parent.name.Equals("MargineLine") &&
					     !UICamera.lastHit.collider.CompareTag("LinePrefab"))
					    || (UICamera.lastHit.collider.CompareTag("LinePrefab") &&
					        !(UICamera.lastHit.collider.transform.parent.parent != null &&
					          UICamera.lastHit.collider.transform.parent.parent.name.Equals("MargineLine")))
					    || (UICamera.lastHit.collider.transform.tag.Contains("Point") ||
					        UICamera.lastHit.collider.transform.tag.Contains("Wall")) &&
					    (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType ==
					    MyDeviceType.Android) ||
					    (CSencesController.Instance.IsLock2Dand3D && UICamera.lastHit.collider.CompareTag("Floor") && (
						    ShareMethods.curDeviceType == MyDeviceType.iPhone ||
						    ShareMethods.curDeviceType == MyDeviceType.Android))
					    )
					{
					}
					else
					{
						CSencesController.Instance.fnTwoClickCloseIOSUI("2");
					}
				}
				else
				{
					CSencesController.Instance.fnTwoClickCloseIOSUI("2");
				}
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom 2222");

		if (CHouse3D.cHouse3D.isSetCloudLight)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 6 ");
			ontapGObj = null;
		}
		else
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 7 ");
			// ontapGObj is kept when the hit is a marking line, wall label, wall lock or margin
			// line. Otherwise it is cleared, except on phones in draw mode while
			// DORBERIX.DrawRoom.lastPoint exists.
			if (UICamera.lastHit.collider != null &&
			    (UICamera.lastHit.collider.CompareTag("MarkingLine") ||
			     UICamera.lastHit.collider.CompareTag("ChangeWallLabel") ||
			     UICamera.lastHit.collider.CompareTag("2DWallLock") ||
			     (UICamera.lastHit.collider.transform.parent.parent != null &&
			      UICamera.lastHit.collider.transform.parent.parent.name.Equals("MargineLine"))))
			{
			}
			else
			{
				if (!isDrawRoom || (ShareMethods.curDeviceType != MyDeviceType.iPhone &&
				                    ShareMethods.curDeviceType != MyDeviceType.Android) ||
				    DORBERIX.DrawRoom.lastPoint == null)
				{
					ontapGObj = null;
				}
			}


			// Any selected wall is deselected unless the tap landed on its length label or lock
			// icon, which act on that selection.
			if (currentChooseWall != null &&
			    (UICamera.lastHit.collider == null || (!UICamera.lastHit.collider.CompareTag("ChangeWallLabel") &&
			                                           !UICamera.lastHit.collider.CompareTag("2DWallLock"))))
			{
				ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom currentChooseWall != null");
				clearCurChooseWall();
			}

			// In drawing mode, taps are ignored while undo or redo is running. Version 2 uses the
			// accurate-draw handler. The mobile guide only advances on a step point or closing
			// button and draws its simulated point. Desktop and web place the point at the
			// follow-mouse object's screen position, and iPad at the raw tap.
			if (isDrawRoom)
			{
				if (!CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo)
				{
					ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom");

					if (ShareMethods.currentProgramData.ProviderVersion == 2)
					{
						AccurateDrawShareMathods.current.OnTapDrawRoomPoint(gesture);
					}
					else if (MobileGuid.IsMobileGuid)
					{
						if (UICamera.lastHit.collider != null &&
						    (UICamera.lastHit.collider.name.Contains("StepPoint") ||
						     UICamera.lastHit.collider.CompareTag("ClosingBtn")))
						{
							MobileGuid.mobileguid.nextStep();
							WallCenterLineDrawScript.current.OnTapDrawRoomPoint(MobileGuid.SimlatePoint, false, false);
						}
					}
					else
					{
						if (ShareMethods.curDeviceType == MyDeviceType.Windows ||
						    ShareMethods.curDeviceType == MyDeviceType.WebGL)
						{
							WallCenterLineDrawScript.current.OnTapDrawRoomPoint(UICamera.mainCamera.WorldToScreenPoint(followMouseGObj.transform.position),
								false, false);
						}
						else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
						{
							WallCenterLineDrawScript.current.OnTapDrawRoomPoint(gesture.Position, false, false);
						}
						else if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("DragingPoint") )
						{
							// On phones, tapping a point being dragged is passed to OnTapPoint
							// only when that point allows deleting its centre point. Any other
							// phone tap tries to close the room.
							if (ShareMethods.curDeviceType == MyDeviceType.iPhone ||
							    ShareMethods.curDeviceType == MyDeviceType.Android)
							{
								AthenaPoint _point =
									AthenaPoint.getAthenaPointByGUID(UICamera
										.lastHit.collider.gameObject.name );

								if (_point != null)
								{
									if (_point.canDeleteCenterPoint())
									{
										WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
										WallCenterLineDrawScript.current.OnTapPoint(
											UICamera.lastHit.collider.gameObject, null);
									}
								}
							}
						}
						else
						{
							WallCenterLineDrawScript.current.OnTapIsClosing();
						}


						// A tapped wall length label is also forwarded to the wall-or-point
						// handler, after the drawing step above.
						if (UICamera.lastHit.collider != null)
						{
							if (UICamera.lastHit.collider.tag == "ChangeWallLabel")
							{
								WallCenterLineDrawScript.current.OnTapWallOrPoint(gesture);
							}
						}
					}


					if (!MobileGuid.IsMobileGuid)
					{
						setDrawWallHelpMessage();
					}
				}
			}
			else if (isDrawRectRoom)
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 8 ");
				if (WallCenterLineDrawScript.current.isProhibitGesture())
				{
					return;
				}

				ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRectRoom");

				if (!isMouseLeftBtnClick && !ShareMethods.CheckPlatformIsiOS())
				{
					EndRectDrawRoom();
				}

				setDrawWallHelpMessage();
			}
			else
			{
				// Selection mode: any chosen point is released first.
				if (currentChoosePoint != null)
				{
					clearCurChosePoint();
					ShareMethods.shareMethods.AddLogStrMessage("OnTap currentChoosePoint != null");
				}

				if (UICamera.lastHit.collider != null &&
				    UICamera.lastHit.collider.CompareTag("Floor"))
				{
					WallCenterLineDrawScript.current.clearRealtionAthenaWalls();

					// On phones, a floor tap selects the room only while no top-panel mode is
					// open. Version 1 uses the wall-centre handler; other versions mark the room
					// selected and make the floor the current 2D product.
					if ((ShareMethods.curDeviceType != MyDeviceType.iPhone &&
					     ShareMethods.curDeviceType !=
					     MyDeviceType.Android) ||
					    (MobileUIManager.GetWindow<MobileTopBtnPanel>() == null ||
					     MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType == OpenType.None))
					{
						ShareMethods.shareMethods.AddLogStrMessage("OnTap Contains(_myFloor)");

						DrawLineTo2D.current.clearCurDrawLine2DProduct();
						if (ShareMethods.currentProgramData.ProviderVersion == 1)
						{
							WallCenterLineDrawScript.current.OnTapRoomFloor(UICamera.lastHit.collider.name);
						}
						else
						{
							AccurateDrawShareMathods.current.setRoomSelectedStatus(UICamera.lastHit.collider.name);
							DrawLineTo2D.current.currentDrawLine2DProductObj = UICamera.lastHit.collider.gameObject;
						}

						if (ShareMethods.curDeviceType != MyDeviceType.iPad &&
						    ShareMethods.curDeviceType != MyDeviceType.MacOS &&
						    ShareMethods.curDeviceType != MyDeviceType.Windows &&
						    ShareMethods.curDeviceType != MyDeviceType.WebGL)
						{
							mobilePhoneTapAction(gesture);
						}
					}
				}
				else
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 11 ");

					// Note this tests ProviderType, not ProviderVersion.
					if (ShareMethods.currentProgramData.ProviderType == 2)
					{
						AccurateDrawShareMathods.current.accurateDrawOnTapAction();
					}
					else
					{
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 12 ");
						if (WallCenterLineDrawScript.current.isProhibitGesture())
						{
							return;
						}

						// Tapping anything other than the minimap clears the room selection and
						// retargets the camera over all plan points.
						if (UICamera.lastHit.collider != null &&
						    !UICamera.lastHit.collider.name.Contains("littleMapTexture"))
						{
							ShareMethods.shareMethods.AddLogStrMessage(
								"OnTap ! UICamera.lastHit.collider.name.Contains(littleMapTexture)");
							UnselectedRoom();
							currentChooseFloor = null;
							ShareMethods.currentClickRoomGUID = "";
							cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);

							RoomDto _roomDto = null;
							int index = 0;
							// Counts live rooms, stopping once a second is found. Exactly one live
							// room reports its type, style and AIRoomID to the host. Zero or
							// several report "-1". For [null, A deleted, B] only B is counted; for
							// [B, C] the count reaches 2 and "-1" is sent.
							foreach (RoomDto md in ShareMethods.currentProgramData.RoomList)
							{
								if (md == null)
								{
									continue;
								}

								if (md.DeleteStatus == 1)
								{
									continue;
								}

								_roomDto = md;
								index++;
								if (index > 1)
								{
									break;
								}
							}

							if (index == 1 && _roomDto != null)
							{
								string roomStyleJSon = JsonConvert.SerializeObject(new OntapRoomJson()
								{
									RoomType = _roomDto.romeTypeCode, StyleID = _roomDto.roomStyleID.ToString(),
									AIRoomID = _roomDto.AIRoomID
								});
								CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(roomStyleJSon);
							}
							else
							{
								string roomStyleJSon = JsonConvert.SerializeObject(new OntapRoomJson()
								{
									RoomType = "-1", StyleID = "-1"
								});
								CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(roomStyleJSon);
							}

							ShareMethods.shareMethods.AddLogStrMessage(
								"OnTap ! UICamera.lastHit.collider.name.Contains(littleMapTexture) end");
						}

						// With 2D and 3D locked, doors, windows, furniture, walls and points are
						// not tapped.
						if (CSencesController.Instance.IsLock2Dand3D)
						{
							return;
						}

						WallCenterLineDrawScript.current.OnTapDoorWinOrFurniture(gesture.Position);
						// Walls and points react only when they are not locked and
						// basicsProviderType is 1.
						if (!lockWallAndPoint && ShareMethods.currentProgramData.basicsProviderType == 1)
						{
							WallCenterLineDrawScript.current.OnTapWallOrPoint(gesture);
						}
					}

					// Phones also run the double-tap and long-press action unless the top panel is
					// in DrawWall mode.
					if (ShareMethods.curDeviceType != MyDeviceType.iPad &&
					    ShareMethods.curDeviceType != MyDeviceType.Windows &&
					    ShareMethods.curDeviceType != MyDeviceType.MacOS &&
					    ShareMethods.curDeviceType != MyDeviceType.WebGL)
					{
						if (MobileUIManager.GetWindow<MobileTopBtnPanel>() == null ||
						    MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() != OpenType.DrawWall)
						{
							mobilePhoneTapAction(gesture);
						}
					}
				}

				// Pending rectangle corner points end the rectangle room, unless gestures are
				// prohibited.
				if (drawRoomFourPointList.Count > 0)
				{
					if (WallCenterLineDrawScript.current.isProhibitGesture())
					{
						return;
					}

					ShareMethods.shareMethods.AddLogStrMessage("OnTap EndRectRoom");
					DrawHouseImage.current.EndRectRoom();
				}
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("OnTap end");
	}


	/// <summary>
	/// Runs the shared double-tap and long-press handler at the tap position, with false as its
	/// second argument.
	/// </summary>
	private void mobilePhoneTapAction(TapGesture gesture)
	{
		onDoubleTapAndLongPressActive(gesture.Position, false);
	}
}
