/*
 * Drives the press, drag and release of a room corner (objects tagged "Point") or a wall segment
 * (tagged "Wall") in a 2D floor-plan editor, plus step-wise nudges of either. OnDragBeing stores
 * the pressed object in currentObj, and the begin, update and end entry points dispatch on its
 * tag; OnDragEnd clears it, so update and end calls then do nothing until the next begin. When a
 * drag starts, the wall-mounted products on the affected walls are recorded as offsets along and
 * away from their wall, and when it ends those offsets are replayed onto the moved walls. Point
 * drags show a magnifier camera, and wall drags draw temporary segments joining the wall's old
 * ends to its new ones. Ending a drag pushes an undo entry and rebuilds rooms, walls and the 3D
 * view; for non-VIP users it may roll the move back shortly afterwards.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using DORBERIX;
using UnityEngine.UI;


/// <summary>
/// 移动调节点和墙体脚本
/// </summary>
public class DragPoingOrWall : MonoBehaviour
{

	/// <summary>
	/// 该脚本实例
	/// </summary>
	public static DragPoingOrWall current;

	/// <summary>
	/// 当前选中的obj
	/// </summary>
	private GameObject currentObj;
	/// <summary>
	/// Local position of the point at press. DragEndPoint treats a release less than 1 unit away
	/// from it as a click and skips the undo entry and the rebuild.
	/// </summary>
	[HideInInspector]
	public Vector3 oldPosition;

	/// <summary>
	/// 挂式在wallpro上的挂贴/里外/墙体偏离信息
	/// </summary>
	private List<DragBeginWallProDto> allguashiDics;
	/// <summary>
	/// Data record of the pressed point, looked up in OnDragBeing with the object's name as GUID.
	/// It is not cleared at drag end, so later checks still see the last pressed point.
	/// </summary>
	private RoomPointDto currentPoint;//当前选中点
	/// <summary>
	/// During a point drag this holds the point's position just before each move.
	/// MoveFineTuningWall instead sets it to currentWallVs as the origin of a nudge, and
	/// LimitCurrentPointIntersection reads it when isDrags is false.
	/// </summary>
	private Vector3 LastTargetPos;//第一次点击时，点的位置
	/// <summary>
	/// Target of the latest wall nudge. LimitCurrentPointAngle uses it in place of the mouse
	/// position when isDrags is false.
	/// </summary>
	private Vector3 CurTargetPos;//第二次点击时，点的位置
	/// <summary>
	/// Set by DragUpDateWall and MoveFineTuningWall. DragEndWall reloads walls, doors, windows and
	/// the 3D view only while it is true, and then resets it.
	/// </summary>
	[HideInInspector]
	public bool isDrag = false;

	/// <summary>
	/// 当前墙体的位置
	/// </summary>
	private Vector3 currentWallVs;
	/// <summary>
	/// Tracks the dragged wall across a drag: MarkCurrentWall at press, Intersect on each update or
	/// nudge, and EndDragWall at release.
	/// </summary>
	[HideInInspector]
	public Athena2DFingerScript athena2DFingerScript;
	/// <summary>
	/// Receives the dragged point at press (SetCurAthenaPoint), each new position (MarkDragV3), and
	/// renderPoint(true) at release.
	/// </summary>
	[HideInInspector]
	public Athena2DPointEdit athena2DPointEdit;

	/// <summary>
	/// 当前移动点的成临时墙的起始点始末点
	/// </summary>
	private Vector2 dragWallOldStartV2 = Vector2.zero;
	/// <summary>
	/// Together with dragWallOldStartV2, this holds the dragged wall's end positions at press. Both
	/// stay fixed during the drag and are the far ends of the temporary connector segments.
	/// </summary>
	private Vector2 dragWallOldEndV2 = Vector2.zero;

	/// <summary>
	/// dragWall临时线段
	/// </summary>
	private GameObject dragWallTempStartLine;
	/// <summary>
	/// Created lazily by dragWallUpdateCreateTempLine and destroyed by dragEndClearTempWall.
	/// </summary>
	private GameObject dragWallTempEndLine;


	// Use this for initialization
	void Awake()
	{
		// Static access point used by other scripts; a second instance's Awake would replace it.
		current = this;
		// Both helpers are built here so they exist before the first drag call reaches them.
		athena2DFingerScript = new Athena2DFingerScript();
		athena2DPointEdit = new Athena2DPointEdit();
	}

	/// <summary>
	/// Entry point for a press on an object. fingerPos is not read; wall handling uses
	/// Input.mousePosition instead. isUI is passed down and decides whether the touch-generated
	/// white area is closed.
	/// </summary>
	public void OnDragBeing(GameObject _currentObj, Vector2 fingerPos, bool isUI)
	{
		currentObj = _currentObj;
		// The tag decides the handler. An object with neither tag is still stored in currentObj,
		// and the later update and end calls only clear it again.
		if (_currentObj.CompareTag("Point"))
		{
			//可能会拖动两点重合的点 比如绘制矩形时 所以这里加这句代码
			DrawRoomScript.drawRoomScript.WallWithJudgementRightAngle(currentObj);
			// currentPoint is resolved only after WallWithJudgementRightAngle has run.
			// DragUpDatePoint, DragEndPoint and the nudge and limit helpers all read it.
			currentPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
			DragBeingPoint(isUI);
		}
		else if (_currentObj.CompareTag("Wall"))
		{
			RaycastHit hit;
			// The press position on the wall is found by casting the mouse position into the scene
			// and converting the hit into the local space of GlobalObject.lines. If nothing is
			// hit, currentWallVs keeps its previous value. MoveFineTuningWall uses it as the start
			// of every nudge.
			if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
			{
				currentWallVs = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
			}
			DragBeginWall(isUI);
		}
	}
	/// <summary>
	/// Called for each movement while pressed. It returns at once if no drag has begun or the last
	/// one has ended.
	/// </summary>
	public void OnDragUpDate(Vector2 fingerPos)
	{
		if (currentObj == null)
		{
			return;
		}
		if (currentObj.CompareTag("Point"))
		{
			DragUpDatePoint();
		}
		else if (currentObj.CompareTag("Wall"))
		{
			DragUpDateWall();
		}
	}
	/// <summary>
	/// Ends the drag; wall drags pass checkPointToPoint as true. currentObj is cleared last, after
	/// the handler has used it.
	/// </summary>
	public void OnDragEnd(Vector2 fingerPos, bool isUI)
	{
		if (currentObj == null)
		{
			return;
		}
		if (currentObj.CompareTag("Point"))
		{
			DragEndPoint();
		}
		else if (currentObj.CompareTag("Wall"))
		{
			DragEndWall(isUI, true);
		}
		currentObj = null;
	}

	/// <summary>
	/// 拖拽操作开始之前 保存拖拽的点 或者 墙关联的wallpro对象的各个参数
	/// </summary>
	private void dragBeginSaveOldProPointData(string pointGUID, string wallGUID)
	{
		// Rebuilds allguashiDics from scratch on every call, reusing the list object. With
		// pointGUID set, only products on walls that begin or end at that point are kept; with
		// wallGUID set, only products on that wall; with both null, every product on an existing
		// wall is recorded.
		if (allguashiDics != null)
		{
			allguashiDics.Clear();
		}
		else
		{
			allguashiDics = new List<DragBeginWallProDto>();
		}

		Dictionary<string, RoomWallDto> curWallDic = ShareMethods.currentProgramData.getWallDic();
		Dictionary<string, RoomPointDto> curPointDic = ShareMethods.currentProgramData.getPointDic();
		foreach (RoomProductDto roomPro in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			// Products are skipped if they are deleted, have no wall, or name a wall missing from
			// the wall dictionary. Products whose wall's end points are missing are skipped below.
			if (roomPro == null || roomPro.DeleteStatus == 1 || roomPro.wallGUID == null ||
				!curWallDic.ContainsKey(roomPro.wallGUID))
			{
				continue;
			}
			if (!string.IsNullOrEmpty(wallGUID) && roomPro.wallGUID != wallGUID)
			{
				continue;
			}
			RoomWallDto proBelongWall = curWallDic[roomPro.wallGUID];
			if (!curPointDic.ContainsKey(proBelongWall.BeginPointGUID) || !curPointDic.ContainsKey(proBelongWall.EndPointGUID))
			{
				continue;
			}
			if (!string.IsNullOrEmpty(pointGUID) && (proBelongWall.BeginPointGUID != pointGUID && proBelongWall.EndPointGUID != pointGUID))
			{
				continue;
			}
			RoomPointDto beginPoint = curPointDic[proBelongWall.BeginPointGUID];
			RoomPointDto endPoint = curPointDic[proBelongWall.EndPointGUID];
			// coordinate is stored as "x_y", and the two parts are parsed with StringToFloat, so
			// the value must contain at least one underscore.
			string[] strs = roomPro.coordinate.Split('_');
			Vector2 proLocation = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strs[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strs[1]));
			DragBeginWallProDto curDTO = new DragBeginWallProDto();
			curDTO.roomPro = roomPro;

			RoomDto curWallBelongRoomLeft = null;
			RoomDto curWallBelongRoomRight = null;
			// The wall's two neighbouring rooms are fetched, and inWallMeshARoom records which
			// side the product's room is on: true for the left room, false for the right. If the
			// product's room is neither, the field is not set here. The distances below carry no
			// sign, so this flag is what keeps the side.
			ShareMethods.Get2DWallMeshInRoom(proBelongWall, out curWallBelongRoomLeft, out curWallBelongRoomRight, 0);
			if (curWallBelongRoomLeft != null && curWallBelongRoomLeft.gUID == roomPro.RoomDtoGuid)
			{
				curDTO.inWallMeshARoom = true;
			}
			else if (curWallBelongRoomRight != null && curWallBelongRoomRight.gUID == roomPro.RoomDtoGuid)
			{
				curDTO.inWallMeshARoom = false;
			}

			bool _isInterSection;
			// marginBP is how far the product's foot point lies along the wall from its begin
			// point; marginWall is how far the product stands off the wall. If that call returns
			// the perpendicular foot, a wall from (0,0) to (100,0) and a product at (30,12) give a
			// foot of (30,0), marginBP 30 and marginWall 12.
			Vector2 fullProLocation = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(beginPoint.MyV2(), endPoint.MyV2(), proLocation, out _isInterSection);
			curDTO.marginBP = Vector2.Distance(fullProLocation, beginPoint.MyV2());//点到墙体起始点的距离
			curDTO.marginWall = Vector2.Distance(fullProLocation, proLocation);//点到墙体的距离
			allguashiDics.Add(curDTO);
		}
		curWallDic.Clear();
		curPointDic.Clear();
	}

	/// <summary>
	/// 拖拽操作结束之后 重新设定挂式wallpro的各项参数
	/// </summary>
	private void dragEndSetProPointData()
	{
		// Replays the offsets saved at press onto the walls as they are after the move. Products
		// whose wall or begin point no longer exists are skipped and keep their old values.
		if (allguashiDics != null && allguashiDics.Count > 0)
		{
			Dictionary<string, RoomWallDto> curWallDic = ShareMethods.currentProgramData.getWallDic();
			Dictionary<string, RoomPointDto> curPointDic = ShareMethods.currentProgramData.getPointDic();
			foreach (DragBeginWallProDto proDTO in allguashiDics)
			{
				RoomProductDto curPro = proDTO.roomPro;
				if (string.IsNullOrEmpty(curPro.wallGUID) || !curWallDic.ContainsKey(curPro.wallGUID))
				{
					continue;
				}
				RoomWallDto proBelongWall = curWallDic[curPro.wallGUID];
				if (!curPointDic.ContainsKey(proBelongWall.BeginPointGUID))
				{
					continue;
				}
				RoomPointDto beginPoint = curPointDic[proBelongWall.BeginPointGUID];
				// Point lying marginBP along the moved wall from its begin point. A NaN result
				// skips the product entirely.
				Vector2 beginPointOfDisLocation = ShareMethods.GetDisStartPointLocation(curPro.wallGUID, proDTO.marginBP);
				if (float.IsNaN(beginPointOfDisLocation.x) || float.IsNaN(beginPointOfDisLocation.y))
				{
					continue;
				}
				RoomDto curWallBelongRoomLeft = null;
				RoomDto curWallBelongRoomRight = null;
				ShareMethods.Get2DWallMeshInRoom(proBelongWall, out curWallBelongRoomLeft, out curWallBelongRoomRight, 0);

				// getp is called with the begin point, that point and marginWall. Index 2 of its
				// result is used for a product in the left room and index 1 for one in the right
				// room, and the room GUID is re-set from the wall's current sides.
				Vector2[] vector2s = DrawRoomScript.drawRoomScript.shareMathD.getp(beginPoint.MyV2(), beginPointOfDisLocation, (float)proDTO.marginWall);
				if (curWallBelongRoomLeft != null && proDTO.inWallMeshARoom && !float.IsNaN(vector2s[2].x) && !float.IsNaN(vector2s[2].y)
					&& !float.IsNaN(vector2s[3].x) && !float.IsNaN(vector2s[3].y))
				{
					//在左侧房间中
					curPro.coordinate = vector2s[2].x.ToString() + "_" + vector2s[2].y.ToString();
					curPro.RoomDtoGuid = curWallBelongRoomLeft.gUID;
				}
				else if (curWallBelongRoomRight != null && !proDTO.inWallMeshARoom && !float.IsNaN(vector2s[0].x) && !float.IsNaN(vector2s[0].y)
					&& !float.IsNaN(vector2s[1].x) && !float.IsNaN(vector2s[1].y))
				{
					//在右侧房间中
					curPro.coordinate = vector2s[1].x.ToString() + "_" + vector2s[1].y.ToString();
					curPro.RoomDtoGuid = curWallBelongRoomRight.gUID;
				}
				// The angle is updated whenever a product gets this far, even if neither side
				// branch above changed its coordinate.
				curPro.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginPoint.MyV2(), beginPointOfDisLocation);
			}
			curWallDic.Clear();
			curPointDic.Clear();
			// Emptying the list means a second call before the next press changes nothing.
			allguashiDics.Clear();
		}
	}

	/// <summary>
	/// 点鼠标按下 开始拖拽点的时候
	/// </summary>
	private void DragBeingPoint(bool isUI)
	{
		// Prepares a point drag: clears the previous wall highlight, marks and enlarges the
		// pressed point, records attached products and opens the magnifier. Everything below reads
		// currentObj.
		if (currentObj == null)
		{
			return;
		}

		ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint isUI =" + isUI.ToString());
		// 检查墙背脚拿不到选中的状态
		if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
		{
			// A previously selected wall loses its highlight. It is painted with the facsimile
			// colour while facsimileState is on, or the default colour otherwise, through
			// UITexture when ProviderVersion is 2 and through the Renderer's material otherwise.
			if (DrawRoomScript.drawRoomScript.facsimileState)
			{
				if (ShareMethods.currentProgramData.ProviderVersion == 2)
				{
					if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null)
					{
						DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
					}
				}
				else
				{
					if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null)
					{
						DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
					}
				}
			}
			else
			{
				if (ShareMethods.currentProgramData.ProviderVersion == 2)
				{
					if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null)
					{
						DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
					}
				}
				else
				{
					if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null)
					{
						DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
					}
				}
			}
			GameObject boxObj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "BOX");
			if (boxObj != null)
			{
				BoxCollider boxCollider = boxObj.GetComponent<BoxCollider>();
				if (boxCollider != null)
				{
					// The old wall's BOX collider gets height 30 and depth 0 again, and the wall
					// selection marker is parked far off at x 100000 to hide it.
					boxCollider.size = new Vector3(boxCollider.size.x, 30, 0);
				}
				GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
			}
		}

		// 绘制拖拽点
		ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 11");
		// The point marker is placed on the point at z -10, and the pressed point's collider is
		// widened to 50 by 50 for the drag.
		GlobalObject.pointChooseState.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -10);
		currentObj.GetComponent<BoxCollider>().size = new Vector3(50, 50, -15);
		DrawRoomScript.drawRoomScript.currentChoosePoint = currentObj.gameObject;
		DrawRoomScript.drawRoomScript.isFineTuningWallAndPoint = false;
		// Copies the position at press for the 1-unit move test in DragEndPoint.
		oldPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);

		// Presses that do not come from UI close the touch-generated white area.
		if (!isUI)
		{
			// 体感终止生成白色区域
			CSencesController.Instance.fnTwoClickCloseIOSUI("2");
		}
		ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 22");
		DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
		// Only products on walls that begin or end at this point are recorded.
		if (currentObj != null)
		{
			// 墙 吻 吸 挂 拖拽前的状态
			dragBeginSaveOldProPointData(currentObj.name, null);
		}

		// Shared flag telling other code that a point or wall drag is running; DragEndPoint and
		// DragEndWall clear it.
		ShareMethods.isDragWallandPoint = true;
		RoomPointDto point = ShareMethods.GetPointDataByGUID(currentObj.name);
		athena2DPointEdit.SetCurAthenaPoint(currentObj.name);
		ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 33");
		//拖动点的时候出放大镜
		DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true);
		// The magnifier is reparented to the point's parent so it shares the point's local
		// coordinates. It is placed at z -200 and reset to unit scale before SetMagnifyCamera
		// rescales it.
		DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = currentObj.transform.parent;
		DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -200);
		DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1, 1, 1);
		ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 55");
		// On Android and iPad the top panel's magnified view is switched on; DragEndPoint switches
		// it off.
		if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.IPad)
		{
			MobileTopBtnPanel mobileTopBtnPanel = MobileUIManager.GetWindow<MobileTopBtnPanel>() as MobileTopBtnPanel;
			mobileTopBtnPanel.BigShowCtl(true);
		}
		//设置放大镜相机
		SetMagnifyCamera();
		DrawRoomScript.drawRoomScript.MovePointBegin(currentObj.gameObject);

		//拉近磁铁 始
		ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing begin begin");
		DrawRoomScript.drawRoomScript.setCurCheckPointOverlapRelationPoints();
	}

	/// <summary>
	/// 设置放大镜相机
	/// </summary>
	public void SetMagnifyCamera()
	{
		// The magnifier's scale is compensated for houseAnchor's zoom only while it sits under
		// GlobalObject.points. The local scale is num divided by the anchor's scale, where num is
		// 1 when the anchor's x scale is below 1 and 1.5 otherwise. With anchor scale 0.5 the
		// local scale is 2; with anchor scale 2 it is 0.75.
		if (DrawRoomScript.drawRoomScript.magnifierObj.transform.parent.gameObject == GlobalObject.points)
		{
			Vector3 scale = GlobalObject.houseAnchor.transform.localScale;
			float num = 0;
			if (scale.x < 1f)
			{
				num = 1.0f;
			}
			else
			{
				num = 1.5f;
			}

			Vector3 newScale = new Vector3(num / scale.x, num / scale.y, num / scale.z);
			DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = newScale;
		}

		Vector3 wordPos1 = new Vector3();
		Vector3 wordPos2 = new Vector3();
		// The camera's screen rectangle spans two markers. On Android and iPad, the positions of
		// the panel's BigShowpoint1 and BigShowpoint2 are used directly as screen coordinates.
		// Elsewhere, MagnifyPoint1 and MagnifyPoint2 are projected through the UI camera.
		if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.IPad)
		{
			wordPos1 = (MobileUIManager.GetWindow<MobileTopBtnPanel>() as MobileTopBtnPanel).BigShowpoint1.transform.position;
			wordPos2 = (MobileUIManager.GetWindow<MobileTopBtnPanel>() as MobileTopBtnPanel).BigShowpoint2.transform.position;
		}
		else
		{
			wordPos1 = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.MagnifyPoint1.transform.position);
			wordPos2 = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.MagnifyPoint2.transform.position);
		}
		//放大镜的位置
		float xx = wordPos1.x;
		float yy = wordPos1.y;
		//放大镜的宽高
		float width = wordPos2.x - wordPos1.x;
		float height = wordPos2.y - wordPos1.y;
		// The first marker is the rectangle's lower-left corner, and width and height are the
		// second marker minus the first. The second marker must therefore lie up and to the right
		// for a positive size.
		DrawRoomScript.drawRoomScript.magnifyCamera.pixelRect = new Rect(xx, yy, width, height);
	}

	/// <summary>
	/// 点鼠标抬起 结束拖拽点的时候
	/// </summary>
	private void DragEndPoint()
	{
		// The press-time visuals are undone first: the magnifier is hidden and, on mobile, so is
		// the panel's magnified view.
		DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);
		if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.IPad)
		{
			MobileTopBtnPanel mobileTopBtnPanel = MobileUIManager.GetWindow<MobileTopBtnPanel>() as MobileTopBtnPanel;
			mobileTopBtnPanel.BigShowCtl(false);
		}
		DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
		DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
		// A release less than 1 unit from oldPosition counts as no move, and the undo entry, the
		// wall rebuild and the room limit check are all skipped.
		if (Vector3.Distance(oldPosition, currentObj.transform.localPosition) >= 1)
		{
			List<RoomDto> _allNewRooms = new List<RoomDto>();
			// The undo entry stores AthenaJsonStr as it reads before renderPoint(true) runs.
			string athenaBegin = DrawHouseV2SenseController.Instance.AthenaJsonStr;
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, athenaBegin, null, null, null, null, null, null, null);

			athena2DPointEdit.renderPoint(true);

			//让关联墙体 DrawRect.WallToWall();
			List<AthenaWall> allWalls = new List<AthenaWall>();
			// The walls to re-join are the walls at the moved point plus, one step further out,
			// the walls at the other end of each of those. allGUIDs keeps each wall in the list
			// only once.
			List<string> allGUIDs = new List<string>();
			if (currentPoint != null)
			{
				AthenaPoint curPo = AthenaPoint.getAthenaPointByGUID(currentPoint.gUID);
				if (curPo != null)
				{
					foreach (AthenaWall curWall in curPo.getRelationWalls())
					{
						if (!allGUIDs.Contains(curWall.GUID))
						{
							allWalls.Add(curWall);
							allGUIDs.Add(curWall.GUID);
						}
					}
				}
			}
			if (allWalls.Count > 0)
			{
				// The loop runs down from the last wall of the first ring, so walls appended
				// inside it sit above i and are never expanded further. Example: point P with
				// walls A (P to Q) and B (P to R), where Q also has wall C, yields A, B, then any
				// other walls at R, then C.
				for (int i = allWalls.Count - 1; i >= 0; i--)
				{
					AthenaWall curWall = allWalls[i];
					// Each wall is expanded through whichever end is not the moved point, trying
					// the start end first. currentPoint cannot be null here, because allWalls is
					// filled only when it is set.
					if (curWall.StartingPointData != null && curWall.StartingPointData.GUID != currentPoint.gUID)
					{
						foreach (AthenaWall relaWall in curWall.StartingPointData.getRelationWalls())
						{
							if (!allGUIDs.Contains(relaWall.GUID))
							{
								allWalls.Add(relaWall);
								allGUIDs.Add(relaWall.GUID);
							}
						}
					}
					else if (curWall.EndingPointData != null && curWall.EndingPointData.GUID != currentPoint.gUID)
					{
						foreach (AthenaWall relaWall in curWall.EndingPointData.getRelationWalls())
						{
							if (!allGUIDs.Contains(relaWall.GUID))
							{
								allWalls.Add(relaWall);
								allGUIDs.Add(relaWall.GUID);
							}
						}
					}
				}
				DrawRect.WallToWall(allWalls);
			}
			else
			{
				// With no related walls, the parameterless WallToWall is called instead.
				DrawRect.WallToWall();
			}
			// Rooms are rebuilt from the Athena data, then the walls are reloaded. The list of
			// rooms ReloadAllWall returns feeds the limit check below.
			DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
			DrawHouseV2SenseController.Instance.DeleteObj();
			_allNewRooms = DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
			DrawRoomScript.drawRoomScript.ChangeWallCustomImageScale();
			ShareMethods.showOrHidden2DRoomPoint(false);

			// For non-VIP users, when there are more than 2 rooms and the reload returned any new
			// room, a tip panel opens and WaitforUndo rolls the move back.
			if (!ZFTools.IsVip)
			{
				if (ShareMethods.currentProgramData.RoomList.Count > 2 && _allNewRooms != null && _allNewRooms.Count > 0)
				{
					UIBaseManger.GetWindow<RoomFullTipPanel>().Open("");
					StartCoroutine(WaitforUndo());
				}
			}
		}

		//拉近磁铁 终
		ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing end 33333");
		ShareMethods.isDragWallandPoint = false;

		//隐藏curpoint的状态图片
		GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
		// Point markers are hidden by parking them at 10000 on every axis; pointChooseState is
		// hidden only while a room is being drawn.
		if (DrawRoomScript.drawRoomScript.isDrawRoom)
		{
			GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
		}

		//刷新3d的门 窗户
		CHouse3D.cHouse3D.RefulshWall(false);
		// The product offsets below are replayed only after the walls and 3D view have been
		// rebuilt, so they land on the final wall positions. This also runs when the point did not
		// move.
		ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing end end");
		//拖拽结束刷新闭合路径建议
		DrawHouseImage.current.RefreshSuggestionClosingPath(DrawRoomScript.drawRoomScript._lastPoint);

		// 墙 吻 吸 挂 设定拖拽后的状态
		dragEndSetProPointData();

		// 清理关联墙体
		WallCenterLineDrawScript.current.clearRealtionAthenaWalls();

	}

	private IEnumerator WaitforUndo()
	{
		// After a 0.3 second delay the last action is undone, the undo list entry at
		// curUndoAndRedoNum is removed, and the undo/redo status is refreshed.
		yield return new WaitForSeconds(0.3f);
		CUserInterface.userInterface.fnUndoOrRedoOperation_Undo();
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.RemoveAt(CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.curUndoAndRedoNum);
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.setUndoRedoStatus();
	}

	private void DragUpDatePoint()
	{
		// The target is the mouse ray's hit in GlobalObject.points local space.
		Vector3 vs = new Vector3();
		//鼠标的位置
		RaycastHit hit;
		if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
		{
			vs = GlobalObject.points.transform.InverseTransformPoint(hit.point);
		}

		//当前点围绕点
		List<RoomPointDto> PointFD = null;
		ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out PointFD);
		bool tempOverlap = false;
		// If the target lies closer than overlapDifference to any live neighbouring point (points
		// in rightAnglePoints excepted), this update is dropped and the point stays where it was.
		foreach (RoomPointDto pointData in PointFD)
		{
			if (pointData == null || pointData.DeleteStatus == 1)
			{
				continue;
			}
			if (DrawRoomScript.drawRoomScript.rightAnglePoints != null && DrawRoomScript.drawRoomScript.rightAnglePoints.Contains(pointData))
			{
				continue;
			}
			float distance = Vector2.Distance(new Vector2((float)pointData.x, (float)pointData.y), new Vector2(vs.x, vs.y));

			if (distance < PlatformDefaultValue.overlapDifference)
			{
				tempOverlap = true;
				break;
			}

		}

		Vector3 paralleling = new Vector3(vs.x, vs.y, currentObj.transform.localPosition.z);
		if (!tempOverlap)
		{
			//第二次点击时的位置
			LastTargetPos = currentObj.transform.localPosition;
			Vector3 MoveUtil = paralleling - LastTargetPos;

			// The point and the magnifier move only while IsUserCntrol is on.
			if (DrawRoomScript.drawRoomScript.IsUserCntrol)
			{
				//放大镜箭头的位置总是指向下方
				DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -200);
				// The magnifier follows the point but moves aside near the screen edges. Within
				// 100 pixels of the right edge it shifts 80 units left, within 100 of the left
				// edge 80 units right, and within 100 of the top 40 units down. On a
				// 1920-pixel-wide screen, mouse x 1850 gives 1950 > 1920, so it shifts left.
				if (Input.mousePosition.x + 100 > Screen.width)
				{
					//靠近右侧边缘
					DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x - 80, currentObj.transform.localPosition.y, -200);
				}
				else if (Input.mousePosition.x - 100 < 0)
				{
					DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x + 80, currentObj.transform.localPosition.y, -200);
				}
				else
				{
					DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -200);
				}

				//靠近顶部边缘时 修正放大镜
				if (Input.mousePosition.y + 100 > Screen.height)
				{
					DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition.x, currentObj.transform.localPosition.y - 40, -200);
				}
				// The magnifier camera's rectangle is recomputed on each update.
				SetMagnifyCamera();

				// The transform is moved before MovePoint and MarkDragV3, which are given the
				// object and its new coordinates. The markers then follow at z -8 and -10, and the
				// wall marker is hidden.
				currentObj.transform.localPosition = new Vector3(vs.x, vs.y, currentObj.transform.localPosition.z);
				DrawRoomScript.drawRoomScript.MovePoint(currentObj, false, true, true);
				athena2DPointEdit.MarkDragV3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y);

				GlobalObject.point_choosestate.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -8);
				GlobalObject.pointChooseState.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -10);

				GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
			}
		}
	}

	/// <summary>
	/// 移动微调点的位移
	/// </summary>
	/// <param name="tuningType"></param>
	public void MoveFineTuningPoint(string tuningType)
	{
		// Nudges the pressed point 1 unit in the named direction: "left", "right", "up" or "down".
		Vector3 vs = new Vector3();
		if (tuningType == "left")
		{
			vs = new Vector3(currentObj.transform.localPosition.x - 1, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
		}
		if (tuningType == "right")
		{
			vs = new Vector3(currentObj.transform.localPosition.x + 1, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
		}
		if (tuningType == "up")
		{
			vs = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 1, currentObj.transform.localPosition.z);
		}
		if (tuningType == "down")
		{
			vs = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y - 1, currentObj.transform.localPosition.z);
		}

		//当前点围绕点
		List<RoomPointDto> PointFD = null;
		ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out PointFD);

		bool tempOverlap = false;
		// The nudge is dropped if the new spot is within 25 units of any neighbouring point other
		// than the point itself. Unlike the drag check, deleted and right-angle points are not
		// skipped.
		foreach (RoomPointDto pointData in PointFD)
		{
			if (pointData.gUID == currentObj.name)
			{
				continue;
			}
			float distance = Vector2.Distance(new Vector2((float)pointData.x, (float)pointData.y), vs);

			if (distance < 25)
			{
				tempOverlap = true;
				break;
			}
		}

		if (tempOverlap)
		{
			return;
		}
		// On success the point moves, LastTargetPos follows it, and MovePoint runs with flags that
		// differ from those on the drag path.
		currentObj.transform.localPosition = vs;
		LastTargetPos = currentObj.transform.localPosition;

		DrawRoomScript.drawRoomScript.MovePoint(currentObj, true, false, false);
	}

	/// <summary>
	/// 墙鼠标按下 开始拖拽墙的时候
	/// </summary>
	private void DragBeginWall(bool isUI)
	{
		if (!isUI)
		{
			//体感终止生成白色区域
			CSencesController.Instance.fnTwoClickCloseIOSUI("2");
		}

		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin");
		//清除当前点状态
		if (DrawRoomScript.drawRoomScript.currentChoosePoint != null)
		{
			// Any chosen point is cleared before the wall takes the selection.
			DrawRoomScript.drawRoomScript.clearCurChosePoint();
		}
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin aaaa");

		// 检查墙背脚拿不到选中的状态
		if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
		{
			// The previous wall's colour is reset as in DragBeingPoint, except that with
			// ProviderVersion 2 but no UITexture the Renderer branch is still tried.
			if (DrawRoomScript.drawRoomScript.facsimileState)
			{
				if (ShareMethods.currentProgramData.ProviderVersion == 2 && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null)
				{
					DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
				}
				else if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null)
				{
					DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
				}
			}
			else
			{
				if (ShareMethods.currentProgramData.ProviderVersion == 2 && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null)
				{
					DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
				}
				else if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null)
				{
					DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
				}
			}
			GameObject boxObj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "BOX");
			if (boxObj != null)
			{
				BoxCollider boxCollider = boxObj.GetComponent<BoxCollider>();
				if (boxCollider != null)
				{
					// Here the old wall's BOX collider gets depth -9 rather than 0.
					boxCollider.size = new Vector3(boxCollider.size.x, 30, -9);
				}
			}

			GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
		}

		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin bbbb");
		ShareMethods.Change2DWallAndWallBorderGObjColor(currentObj, ShareMethods.shareMethods.WallSelectedColor, ShareMethods.shareMethods.WallSelectedpandingColor);
		// 设置拖拽墙的选中状态
		if (currentObj != null)
		{
			// The pressed wall becomes the chosen wall and is coloured as selected.
			DrawRoomScript.drawRoomScript.ChooseWallSetState(currentObj);
			DrawRoomScript.drawRoomScript.currentChooseWall = currentObj;
		}
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 111");
		DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
		if (currentObj != null)
		{
			// MoveWallBegin runs first; then only products on this wall, matched by wallGUID, are
			// recorded.
			DrawRoomScript.drawRoomScript.MoveWallBegin(currentObj.gameObject);
			// 挂吻吸拖拽前的状态
			dragBeginSaveOldProPointData(null, currentObj.name);
		}
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 222");
		ShareMethods.isDragWallandPoint = true;

		//设置拖拽墙的房间不选中状态
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 333");
		DrawRoomScript.drawRoomScript.UnselectedRoom();
		if (!isUI && DrawRoomScript.drawRoomScript.currentChooseWall != null)
		{
			ShareMethods.Change2DWallAndWallBorderGObjColor(currentObj, ShareMethods.shareMethods.WallSelectedColor, ShareMethods.shareMethods.WallSelectedpandingColor);
		}
		//配合左右 上下微调，标记当前吸附墙快速获取起始点和终点，并且赋值拖动时的起始点和终点
		athena2DFingerScript.MarkCurrentWall(currentObj);
		RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(currentObj.name);
		RoomPointDto begintPoint = null;
		RoomPointDto endPoint = null;
		// The wall's end positions at press are kept as the fixed ends of the temporary segments.
		// If either end point is missing, the values from the previous drag remain.
		ShareMethods.GetWallBeginAndEndPoint(wallDto, out begintPoint, out endPoint);
		if (begintPoint != null && endPoint != null)
		{
			dragWallOldStartV2 = begintPoint.MyV2();
			dragWallOldEndV2 = endPoint.MyV2();
		}
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall  fnPressDoing begin begin");
	}

	public void DragEndWall(bool isUI, bool checkPointToPoint)
	{
		// Public because MoveFineTuningWall also calls it to commit each nudge. The undo entry is
		// pushed on every call, whether or not the wall moved.
		ShareMethods.shareMethods.AddLogStrMessage("DragEndWall start");
		DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
		string athenaBegin = DrawHouseV2SenseController.Instance.AthenaJsonStr;
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MoveWall, null, null, athenaBegin, null, null, null, null, null, null, null);

		// EndDragWall receives checkPointToPoint unchanged, and rooms are then rebuilt from the
		// Athena data.
		athena2DFingerScript.EndDragWall(checkPointToPoint);
		DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
		DrawHouseV2SenseController.Instance.DeleteObj();

		if (currentObj != null)
		{
			ShareMethods.Change2DWallAndWallBorderGObjColor(currentObj, ShareMethods.shareMethods.WallSelectedColor, ShareMethods.shareMethods.WallSelectedpandingColor);
			// 墙的背脚手电筒判断是否可以拿到选中状态 可以拿到将颜色换成黄色
			if (DrawRoomScript.drawRoomScript.facsimileState)
			{
				if (ShareMethods.currentProgramData.ProviderVersion == 2 && currentObj.GetComponent<UITexture>() != null)
				{
					currentObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
				}
				else if (currentObj.GetComponent<Renderer>() != null)
				{
					currentObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end");
		DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end  000000");
		DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
		// lineTarget is returned to the origin.
		GlobalObject.lineTarget.transform.localPosition = new Vector3(0, 0, 0);

		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end  111111");
		List<RoomDto> _allNewRooms = new List<RoomDto>();
		// Walls, door and window positions and point objects are reloaded only when an update or
		// nudge actually ran. Otherwise _allNewRooms stays empty and the room limit check below
		// cannot trigger.
		if (isDrag)
		{
			_allNewRooms = DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
			DrawRoomScript.drawRoomScript.ChangeWallCustomImageScale();
			//把墙上的门和窗户根据不同情况设置位置
			foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
			{
				ShareMethods.RefreshDoorAndWinLocationTo2D(wall, null, null, null);
			}

			//3D吻合点的展示
			DrawHouseImage.current.ReloadAllPointGObj(true);
		}
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end 333333333");
		ShareMethods.isDragWallandPoint = false;

		//写隐藏当前墙壁的代码
		GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
		if (isDrag)
		{
			//拖动墙体完刷新3D
			CHouse3D.cHouse3D.RefulshWall(false);
		}
		// isDrag is reset before the product offsets are replayed.
		isDrag = false;

		// 墙 挂 吻 吸 拖拽完之后 修改挂吻吸
		dragEndSetProPointData();
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end end");
		WallCenterLineDrawScript.current.clearRealtionAthenaWalls();

		// On Android and iPad the floor is reset while the top panel is in wall-drawing mode;
		// elsewhere the inner wall lines are refreshed by a coroutine.
		if (ShareMethods.curDeviceType == MyDeviceType.IPad || ShareMethods.curDeviceType == MyDeviceType.Android)
		{
			if (MobileUIManager.GetWindow<MobileTopBtnPanel>() != null &&
				MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType == OpenType.DrawWall)
			{
				ShareMethods.SetFloor(true, OpenType.DrawWall);
			}
		}
		else
		{
			//刷新所有内部墙体线
			StartCoroutine(WallCenterLineDrawScript.current.refreshRelationAthenaWalls(null, null, null));
		}
		// The temporary segments are destroyed at the end of every wall drag or nudge.
		dragEndClearTempWall();

		if (!ZFTools.IsVip)
		{
			if (ShareMethods.currentProgramData.RoomList.Count > 2 && _allNewRooms != null && _allNewRooms.Count > 0)
			{
				UIBaseManger.GetWindow<RoomFullTipPanel>().Open("");
				StartCoroutine(WaitforUndo());
			}
		}
	}

	private void DragUpDateWall()
	{
		// Updates are ignored while paused and while a room is being drawn.
		if (ShareMethods.shareMethods.isPauseUnity)
			return;

		//如果正在完成的时候 不允许移动墙壁
		if (DrawRoomScript.drawRoomScript.isDrawRoom || DrawRoomScript.drawRoomScript.isDrawRectRoom)
		{
			return;
		}
		// isDrag is set before the IsUserCntrol check, so an update blocked there still makes
		// DragEndWall rebuild.
		isDrag = true;
		Vector3 mouseWordPos = new Vector3();
		//鼠标的位置
		RaycastHit hit;
		// The mouse hit gives the wall's target in GlobalObject.lines space, and followMouseGObj
		// is placed on the hit in world space.
		if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
		{
			mouseWordPos = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
			DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = hit.point;
		}

		Vector2 v2begin = Vector2.zero;
		Vector2 v2end = Vector2.zero;
		// Intersect turns the target into the wall's new begin and end points.
		athena2DFingerScript.Intersect(mouseWordPos.x, mouseWordPos.y, out v2begin, out v2end);
		if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
		{
			return;
		}
		RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(currentObj.name);
		RoomPointDto point1 = null;
		RoomPointDto point2 = null;
		ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);
		if (point1 != null && point2 != null)
		{
			Vector2 v2center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(v2begin, v2end);
			Vector2 oldCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(point1.MyV2(), point2.MyV2());
			// MoveWall_Athena is given those points, and the wall object's transform is then put
			// back at the origin at the standard wall depth; MoveFineTuningWall does the same.
			DrawRoomScript.drawRoomScript.MoveWall_Athena(currentObj, v2begin, v2end, true);
			currentObj.transform.localPosition = new Vector3(0, 0, (float)PlatformDefaultValue.wallZNum);

			// Connector segments are redrawn from the old end positions to the moved ones.
			dragWallUpdateCreateTempLine(wallDto, point1, point2);
		}
	}

	private void dragEndClearTempWall()
	{
		// The fields are not set to null. Unity's overloaded == reports a destroyed object as
		// null, so the next drag creates fresh segments.
		if (dragWallTempStartLine != null)
		{
			DestroyObject(dragWallTempStartLine);
		}
		if (dragWallTempEndLine != null)
		{
			DestroyObject(dragWallTempEndLine);
		}
	}

	private void dragWallUpdateCreateTempLine(RoomWallDto curWall, RoomPointDto _bPoint, RoomPointDto _ePoint)
	{
		// 5 is the thickness used when no neighbouring wall passes through the old end position.
		double tempThickness = 5;
		// A segment is created only for an end that has more than one related wall.
		if (dragWallTempStartLine == null && ShareMethods.GetPointAllRelationWalls(_bPoint).Count > 1)
		{
			dragWallTempStartLine = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
			dragWallTempStartLine.name = "dragWallTempStartLine";
		}
		if (dragWallTempEndLine == null && ShareMethods.GetPointAllRelationWalls(_ePoint).Count > 1)
		{
			dragWallTempEndLine = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
			dragWallTempEndLine.name = "dragWallTempEndLine";
		}
		//_bPoint
		List<RoomWallDto> _bPointWalls = ShareMethods.GetPointAllRelationWalls(_bPoint);
		if (_bPointWalls.Count > 1)
		{
			foreach (RoomWallDto w in _bPointWalls)
			{
				// The thickness comes from the first other wall whose segment contains the old end
				// position. tempThickness is not reset between the two ends, so the end segment
				// reuses the begin segment's thickness when no wall matches there.
				if (w != curWall &&
					DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(w.MyBPV2(), w.MyEPV2(), dragWallOldStartV2))
				{
					tempThickness = w.thickness;
					break;
				}
			}
			// The segment runs from the old end position to the point's current position.
			createTempLine(dragWallTempStartLine, tempThickness, dragWallOldStartV2, _bPoint.MyV2());
		}
		List<RoomWallDto> _ePointWalls = ShareMethods.GetPointAllRelationWalls(_ePoint);
		if (_ePointWalls.Count > 1)
		{
			foreach (RoomWallDto w in _ePointWalls)
			{
				if (w != curWall &&
					DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(w.MyBPV2(), w.MyEPV2(), dragWallOldEndV2))
				{
					tempThickness = w.thickness;
					break;
				}
			}
			createTempLine(dragWallTempEndLine, tempThickness, dragWallOldEndV2, _ePoint.MyV2());
		}
	}

	public void createTempLine(GameObject tempGObj, double wallThickness, Vector2 startV2, Vector2 endV2, bool displayPoint = false)
	{
		// getp supplies the outline points for the mesh, and the segment length is computed
		// separately for changeWallGobjMesh.
		Vector2[] vector2s = DrawRoomScript.drawRoomScript.shareMathD.getp(startV2, endV2, (float)wallThickness);

		double distance = DrawRoomScript.drawRoomScript.shareMathD.GetLineDistanceByDoubleNum(startV2.x, startV2.y, endV2.x, endV2.y);
		//长度大于5
		if (Vector2.Distance(startV2, endV2) > 5)
		{
			if (displayPoint && DrawHouseImage.current.DrawRoomAlertPoint != null)
			{
				DrawHouseImage.current.DrawRoomAlertPoint.SetActive(true);
				DrawHouseImage.current.DrawRoomAlertPoint.transform.localPosition = new Vector3(endV2.x, endV2.y, -15);
			}
			tempGObj.SetActive(true);
			DrawHouseImage.current.changeWallGobjMesh(tempGObj, null, vector2s, startV2, endV2, wallThickness, distance, true, false);
		}
		else
		{
			tempGObj.SetActive(false);
			if (displayPoint && DrawHouseImage.current.DrawRoomAlertPoint != null)
			{
				DrawHouseImage.current.DrawRoomAlertPoint.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 移动微调墙壁的位移
	/// </summary>
	/// <param name="tuningType"></param>
	public void MoveFineTuningWall(string tuningType)
	{
		// Moves the pressed wall by 10 units along one axis and commits the move at once through
		// DragEndWall.
		if (currentObj == null)
		{
			return;
		}
		if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
		{
			return;
		}
		string thwall = currentObj.name;

		// The wall's angle, taken as an absolute whole number, picks the axis. Below 45, between
		// 135 and 225, or above 315 counts as horizontal (isx false), and then only "up" and
		// "down" move the wall; otherwise only "left" and "right" do. At angle 30, "left" leaves
		// Target equal to LastTargetPos, so the move is zero.
		int anglev = Mathf.Abs((int)ShareMethods.GetWallAngle(null, thwall));
		bool isx = false;
		if (anglev < 45 || ((anglev < 225 && anglev > 135) || anglev > 315))
		{
			isx = false;
		}
		else
		{
			isx = true;
		}
		isDrag = true;
		//第二次点击时的位置
		LastTargetPos = currentWallVs;
		// Each nudge starts from currentWallVs, the press point, which is never advanced, so
		// MoveUtil depends only on the direction: for "up" on a horizontal wall it is (0, 10, 0).
		Vector3 Target = LastTargetPos;
		int dvalue = 10;
		if (tuningType == "left")
		{
			if (isx)
			{
				Target = new Vector3(LastTargetPos.x - dvalue, LastTargetPos.y, LastTargetPos.z);
			}
		}
		if (tuningType == "right")
		{
			if (isx)
			{
				Target = new Vector3(LastTargetPos.x + dvalue, LastTargetPos.y, LastTargetPos.z);
			}
		}
		if (tuningType == "up")
		{
			if (!isx)
			{
				Target = new Vector3(LastTargetPos.x, LastTargetPos.y + dvalue, LastTargetPos.z);
			}
		}
		if (tuningType == "down")
		{
			if (!isx)
			{
				Target = new Vector3(LastTargetPos.x, LastTargetPos.y - dvalue, LastTargetPos.z);
			}
		}
		CurTargetPos = Target;

		//移动的距离   点第二次到达的位置 减去 第一次点击的位置
		Vector3 MoveUtil = CurTargetPos - LastTargetPos;

		RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(thwall);
		RoomPointDto _point1 = null;
		RoomPointDto _point2 = null;
		ShareMethods.GetWallBeginAndEndPoint(wallDto, out _point1, out _point2);
		if (_point1 == null || _point2 == null)
		{
			return;
		}
		// Both end points are shifted by MoveUtil, and followMouseGObj is put at the midpoint of
		// the shifted wall. For example, ends (0,0) and (100,0) nudged "up" become (0,10) and
		// (100,10), with midpoint (50,10).
		float _point1X = (float)_point1.x + MoveUtil.x;
		float _point1Y = (float)_point1.y + MoveUtil.y;
		float _point2X = (float)_point2.x + MoveUtil.x;
		float _point2Y = (float)_point2.y + MoveUtil.y;
		Vector2 vss = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(_point1X, _point1Y), new Vector2(_point2X, _point2Y));

		//设定拖拽墙的中点坐标为开始拖拽 墙的中点坐标
		DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition = (Vector3)vss;

		isDrag = true;
		Vector2 v2begin = Vector2.zero;
		Vector2 v2end = Vector2.zero;
		// A free-standing wall, where each end has only this wall, has its two Athena points set
		// directly. A wall joined to others is re-fitted by Intersect from the midpoint.
		if (ShareMethods.GetPointAllRelationWalls(_point1).Count == 1 && ShareMethods.GetPointAllRelationWalls(_point2).Count == 1)
		{
			v2begin = new Vector2(_point1X, _point1Y);
			v2end = new Vector2(_point2X, _point2Y);
			AthenaPoint _aPoint1 = AthenaPoint.getAthenaPointByGUID(_point1.gUID);
			if (_aPoint1 != null)
			{
				_aPoint1.SetPointByXY(v2begin.x, v2begin.y);
			}
			AthenaPoint _aPoint2 = AthenaPoint.getAthenaPointByGUID(_point2.gUID);
			if (_aPoint2 != null)
			{
				_aPoint2.SetPointByXY(v2end.x, v2end.y);
			}
			athena2DFingerScript.setDragStartAndEndPoint(v2begin, v2end);
		}
		else
		{
			athena2DFingerScript.Intersect(vss.x, vss.y, out v2begin, out v2end);
		}
		DrawRoomScript.drawRoomScript.MoveWall_Athena(currentObj, v2begin, v2end, false);

		currentObj.transform.localPosition = new Vector3(0, 0, (float)PlatformDefaultValue.wallZNum);
		// The nudge is committed through DragEndWall with isUI false, including its undo entry and
		// rebuild.
		DragEndWall(false, true);

		//修正当前选中的微调墙GObj
		foreach (RoomWallDto tWallDto in ShareMethods.currentProgramData.WallList)
		{
			// After the rebuild, the wall whose live end points match v2begin and v2end within
			// 0.01, in either order, is looked up. Its object becomes currentObj and the chosen
			// wall; without a match, the old object is kept.
			if (tWallDto == null || tWallDto.DeleteStatus == 1)
			{
				continue;
			}
			RoomPointDto _str = null;
			RoomPointDto _end = null;
			ShareMethods.GetWallBeginAndEndPoint(tWallDto, out _str, out _end);
			if (_str == null || _end == null)
			{
				continue;
			}
			if (Vector2.Distance(_str.MyV2(), v2begin) < 0.01f &&
				Vector2.Distance(_end.MyV2(), v2end) < 0.01f)
			{
				currentObj = ShareMethods.GetWallGObj(tWallDto);
				break;
			}
			if (Vector2.Distance(_end.MyV2(), v2begin) < 0.01f &&
				Vector2.Distance(_str.MyV2(), v2end) < 0.01f)
			{
				currentObj = ShareMethods.GetWallGObj(tWallDto);
				break;
			}
		}
		DrawRoomScript.drawRoomScript.currentChooseWall = currentObj;
	}

	/// <summary>
	/// 偶尔会出现 拖拽点的过程中让拖拽点的夹角重合
	/// 所以在这里进行排查 如果拖拽点的夹角重合 那么会将该点回退到上一个位置
	/// </summary>
	/// <returns></returns>
	private bool LimitCurrentPointAngleByV2(Vector2 centerV2)
	{
		// Returns true unless a check fails. With no pressed object, an unknown point, or fewer
		// than two neighbours, it returns true.
		bool result = true;
		if (currentObj == null)
		{
			return result;
		}
		RoomPointDto curPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
		if (curPoint == null)
		{
			return result;
		}
		//当前点围绕点
		List<RoomPointDto> PointFD = new List<RoomPointDto>();
		ShareMethods.GetDragPointObtainOtherPoint(curPoint, out PointFD);
		if (PointFD.Count >= 2)
		{

			//第一个关联点
			RoomPointDto firstPt = PointFD[0];
			if (firstPt == null)
			{
				return result;
			}
			Vector2 firstV2 = new Vector2((float)firstPt.x, (float)firstPt.y);
			// The first neighbour is compared with each later one. shareMathD.Angle is called with
			// centerV2, the first neighbour and the later neighbour, and an absolute result below
			// twolineAngle returns false. Neighbours that are the point itself or are in
			// rightAnglePoints are skipped.
			for (int i = 1; i < PointFD.Count; i++)
			{
				RoomPointDto pointData = PointFD[i];
				if (pointData == null)
				{
					continue;
				}
				if (pointData.gUID == currentObj.name)
				{
					continue;
				}
				if (DrawRoomScript.drawRoomScript.rightAnglePoints != null && DrawRoomScript.drawRoomScript.rightAnglePoints.Contains(pointData))
				{
					continue;
				}

				Vector2 secondV2 = new Vector2((float)pointData.x, (float)pointData.y);

				double angle = Mathf.Abs(DrawRoomScript.drawRoomScript.shareMathD.Angle(centerV2, firstV2, secondV2));
				if (angle < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
				{
					//这边说明拖拽点在其他有关系的点上
					result = false;
					break;
				}
			}
		}
		return result;
	}
	private bool LimitCurrentPointAngle(RoomPointDto currentPoint, bool isDrags)
	{
		//当前点围绕点
		List<RoomPointDto> PointFD = new List<RoomPointDto>();
		// The tested position is the mouse hit in GlobalObject.points space when isDrags is true,
		// and CurTargetPos otherwise.
		ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out PointFD);

		Vector3 mouseWordPos = new Vector3();
		//isDrags拖动时=true 鼠标的位置 =false 上下左右微调时的点的位置
		if (isDrags)
		{
			//鼠标的位置
			RaycastHit hit;
			if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
			{
				mouseWordPos = GlobalObject.points.transform.InverseTransformPoint(hit.point);
			}
		}
		else
		{
			mouseWordPos = CurTargetPos;
		}

		//deviation 偏离的角度
		foreach (RoomPointDto pointData in PointFD)
		{
			if (pointData == null || pointData.DeleteStatus == 1)
			{
				continue;
			}
			for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
			{
				RoomWallDto _wall = ShareMethods.currentProgramData.WallList[i];
				if (_wall == null || _wall.DeleteStatus == 1)
				{
					continue;
				}
				// For every live wall that starts at a live neighbour, Angle is called with that
				// wall's begin point, its end point and the tested position. A result below
				// twolineAngle returns false at once. Walls with an end at the dragged point are
				// passed over, because the lookup leaves that end null.
				if (pointData.gUID == _wall.BeginPointGUID)
				{
					//固定不动点
					RoomPointDto _endRoomPoint = null;
					//要判断角度的点
					RoomPointDto _beginRoomPointX = null;
					foreach (RoomPointDto _pointDto in ShareMethods.currentProgramData.PointList)
					{
						if (_pointDto == null || _pointDto.DeleteStatus == 1)
						{
							continue;
						}
						if (_pointDto.gUID == _wall.BeginPointGUID && _pointDto.gUID != currentPoint.gUID)
						{
							_beginRoomPointX = _pointDto;
						}
						if (_pointDto.gUID == _wall.EndPointGUID && _pointDto.gUID != currentPoint.gUID)
						{
							_endRoomPoint = _pointDto;
						}
					}
					if (_endRoomPoint != null && _beginRoomPointX != null &&
						DrawRoomScript.drawRoomScript.shareMathD.Angle(new Vector2((float)_beginRoomPointX.x, (float)_beginRoomPointX.y), new Vector2((float)_endRoomPoint.x, (float)_endRoomPoint.y), new Vector2(mouseWordPos.x, mouseWordPos.y))
						< DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
					{
						return false;
					}
				}
				// The same test for walls ending at a neighbour, with the wall's end point passed
				// first and its begin point second.
				if (pointData.gUID == _wall.EndPointGUID)
				{
					RoomPointDto _beginRoomPoint = null;
					RoomPointDto _endRoomPointX = null;
					foreach (RoomPointDto _pointDto in ShareMethods.currentProgramData.PointList)
					{
						if (_pointDto == null || _pointDto.DeleteStatus == 1)
						{
							continue;
						}
						if (_pointDto.gUID == _wall.EndPointGUID && _pointDto.gUID != currentPoint.gUID)
						{
							_endRoomPointX = _pointDto;
						}
						if (_pointDto.gUID == _wall.BeginPointGUID && _pointDto.gUID != currentPoint.gUID)
						{
							_beginRoomPoint = _pointDto;
						}
					}
					if (_beginRoomPoint != null && _endRoomPointX != null &&
						DrawRoomScript.drawRoomScript.shareMathD.Angle(new Vector2((float)_endRoomPointX.x, (float)_endRoomPointX.y), new Vector2((float)_beginRoomPoint.x, (float)_beginRoomPoint.y), new Vector2(mouseWordPos.x, mouseWordPos.y))
						< DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// 这个功能是基于点的 判断当前的拖动点 到达点击位置的时候拖拽点和不拖拽的线段相交
	/// 如果判断为相交 那么 拖拽点会退回到之前的位置
	/// </summary>
	/// <returns></returns>
	private bool LimitCurrentPointIntersection(bool isDrags)
	{
		// The tested position is the mouse hit when isDrags is true, and LastTargetPos otherwise.
		Vector3 mouseWordPos = new Vector3();
		if (isDrags)
		{
			//鼠标的位置
			RaycastHit hit1;
			if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit1))
			{
				mouseWordPos = GlobalObject.points.transform.InverseTransformPoint(hit1.point);
			}
		}
		else
		{
			mouseWordPos = LastTargetPos;
		}
		List<RoomPointDto> PointFD = new List<RoomPointDto>();
		ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out PointFD);

		foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
		{
			if (wall == null || wall.DeleteStatus == 1)
			{
				continue;
			}
			RoomPointDto p1 = null;
			RoomPointDto p2 = null;
			ShareMethods.GetWallBeginAndEndPoint(wall, out p1, out p2);
			if (p1 == null || p2 == null)
			{
				continue;
			}
			bool isInterSectionPoint = false;

			// For each live wall, the point GetVerticalIntersectionPoint gives for the dragged
			// point's current position is found. The check below applies only when the dragged
			// point is more than 1 unit off it in x or y.
			Vector2 IntersectionPos = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)p1.x, (float)p1.y), new Vector2((float)p2.x, (float)p2.y),
					   new Vector2(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y), out isInterSectionPoint);
			foreach (RoomPointDto pointDto in PointFD)
			{
				if (pointDto == null || pointDto.DeleteStatus == 1)
				{
					continue;
				}
				if (p1.gUID == pointDto.gUID || p2.gUID == pointDto.gUID)
				{
					continue;
				}
				if (Mathf.Abs(IntersectionPos.x - currentObj.transform.localPosition.x) > 1 ||
					Mathf.Abs(IntersectionPos.y - currentObj.transform.localPosition.y) > 1)
				{
					// For each neighbour that is not an end of that wall, the method returns false
					// if the wall crosses the segment from the neighbour to the tested position.
					// With exactly one neighbour and the tested position within twice twolineAngle
					// of that point, the dragged point is first snapped onto it.
					if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(new Vector2((float)p1.x, (float)p1.y), new Vector2((float)p2.x, (float)p2.y),
						new Vector2((float)pointDto.x, (float)pointDto.y), new Vector2(mouseWordPos.x, mouseWordPos.y)))
					{
						if (PointFD.Count == 1 && DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(IntersectionPos, mouseWordPos) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle * 2)
						{
							currentObj.transform.localPosition = new Vector3(IntersectionPos.x, IntersectionPos.y, currentObj.transform.localPosition.z);
						}
						return false;
					}
				}
			}
		}
		return true;
	}
}
