/*
 * Turns a scanned floor-plan JSON into the room points and walls held in
 * ShareMethods.currentProgramData. The rest of this part of the class scales the 2D plan view,
 * merges server image data into the solution's texture list, loads a house JSON sent by the host
 * app, and computes inset corner points for a room outline. ReadOpenCVJson cleans the scanned
 * graph in memory in a fixed order, then writes it out, creates the drawing objects, and may call
 * setCur2DDisplayScale to fit the plan on screen. The slider pair re-parents the house anchor
 * while a zoom gesture runs.
 */
using System.Collections.Generic;
using System;

using GaiaDrawingEnginee;

using Seabass3.PDF;

using UnityEngine;

using Dest.Math;

using Newtonsoft.Json;

using LantaviaUnityShare;
using UniRx;

public partial class DrawRoomScript : MonoBehaviour
{
	#region 传真机相关函数
	/// <summary>
	/// 读取传真机返回的json数据
	/// </summary>
	/// <param name="jsonvalue"></param>
	public void ReadOpenCVJson(string jsonvalue)
	{
		ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson begin");
		isBeginFacsimileScanning = true;
		clearOpenCVData();
		// The scanned image size is multiplied by the layout scale. Each scanned point is later
		// shifted by half of these values, and they also set the fit-to-screen zoom at the end.
		float curW = facsimileImgWidth * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
		float curH = facsimileImgHeight * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;

		if (jsonvalue != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue != null");
			// Every cleanup step below edits only this deserialized DTO. Nothing reaches
			// currentProgramData until the conversion loop after the last cleanup pass.
			ScanningDto scaningDto = JsonConvert.DeserializeObject<ScanningDto>(jsonvalue);
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList");
			// Merges points that lie closer than 20 units. Each point not yet deleted takes over
			// every other live point within that distance: walls that start or end at the absorbed
			// point are re-pointed to the survivor, and the absorbed point is flagged deleted. For
			// example, A(0,0) absorbs B(15,0), and a wall B→C becomes A→C.
			for (int i = scaningDto.PointList.Count-1;i>=0;i--)
			{
				ScanningPointDto scaningPointDto1 = scaningDto.PointList[i];
				if (scaningPointDto1.deleteStatus == 1)continue;
				UnityEngine.Vector2 postion1 = new Vector2((float)scaningPointDto1.x, (float)scaningPointDto1.y);
				foreach (ScanningPointDto scaningPointDto2 in scaningDto.PointList)
				{
					if(scaningPointDto2.gUID == scaningPointDto1.gUID)continue;
					if(scaningPointDto2.deleteStatus == 1)continue;
					Vector2 postion2 = new Vector2((float)scaningPointDto2.x, (float)scaningPointDto2.y);
					float dis = Mathf.Abs(Vector2.Distance(postion1, postion2));
					if (dis < 20)
					{
						foreach (ScanningWallDto scaningWallDto in scaningDto.WallList)
						{
							if (scaningWallDto.BeginPointGUID == scaningPointDto2.gUID)
							{
								scaningWallDto.BeginPointGUID = scaningPointDto1.gUID;
							}
							if (scaningWallDto.EndPointGUID == scaningPointDto2.gUID)
							{
								scaningWallDto.EndPointGUID = scaningPointDto1.gUID;							
							}
						}
						scaningPointDto2.deleteStatus = 1;
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 2");
			// Removes the points flagged in the merge pass. The loop runs from the end, so
			// removing an item does not shift entries that have not been checked yet.
			for (int i = scaningDto.PointList.Count-1;i>=0;i--)
			{
				ScanningPointDto scaningPointDto1 = scaningDto.PointList[i];
				if (scaningPointDto1.deleteStatus == 1)
				{
					scaningDto.PointList.Remove(scaningPointDto1);
				} 
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 3");
			// Snaps nearly aligned points onto shared axes. Any pair whose x values differ by less
			// than 10 gets the outer point's x, and the same applies to y. For example, (100,50)
			// and (105,200) make the second point (100,200). Later pairs see values that were
			// already snapped, so the result depends on list order.
			foreach (ScanningPointDto scaningPointDto1  in scaningDto.PointList)
			{
				foreach (ScanningPointDto scaningPointDto2 in scaningDto.PointList)
				{
					if(scaningPointDto1 == scaningPointDto2) continue;
					if (Mathf.Abs((float)scaningPointDto1.x - (float)scaningPointDto2.x) < 10)
					{
						scaningPointDto2.x = scaningPointDto1.x;
					}
					if (Mathf.Abs((float)scaningPointDto1.y - (float)scaningPointDto2.y)  < 10)
					{
						scaningPointDto2.y = scaningPointDto1.y;
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 4");
			// Splits a wall where another point lies on it. The point must pass
			// CheckPointInSegment and be more than 10 units from both wall ends. The wall is
			// replaced by two walls, begin→point and point→end. Walls that already end at the
			// point are skipped, and the new walls are appended past the current index.
			foreach (ScanningPointDto scaningPointDto1  in scaningDto.PointList)
			{
				for (int i = scaningDto.WallList.Count-1;i>=0;i--)
				{
					ScanningWallDto scaningWallDto = scaningDto.WallList[i];
					if (scaningWallDto.BeginPointGUID == scaningPointDto1.gUID
					    || scaningWallDto.EndPointGUID == scaningPointDto1.gUID)continue;
					UnityEngine.Vector2 scaningPostion1 = new Vector2((float)scaningPointDto1.x,(float)scaningPointDto1.y);
					ScanningPointDto scaningPointDto2 = GetScanningPointDtoByGUID(scaningDto, scaningWallDto.BeginPointGUID);
					ScanningPointDto scaningPointDto3 = GetScanningPointDtoByGUID(scaningDto, scaningWallDto.EndPointGUID);
					UnityEngine.Vector2 scaningPostion2 = new Vector2((float)scaningPointDto2.x,(float)scaningPointDto2.y);
					UnityEngine.Vector2 scaningPostion3 = new Vector2((float)scaningPointDto3.x,(float)scaningPointDto3.y);
					if (shareMathD.CheckPointInSegment(scaningPostion2, scaningPostion3, scaningPostion1) &&
					    Mathf.Abs(Vector2.Distance(scaningPostion2, scaningPostion1)) > 10 &&
					    Mathf.Abs(Vector2.Distance(scaningPostion3, scaningPostion1)) > 10)
					{
						ScanningWallDto newScaningWallDto1 = new ScanningWallDto();
						newScaningWallDto1.BeginPointGUID = scaningWallDto.BeginPointGUID;
						newScaningWallDto1.EndPointGUID = scaningPointDto1.gUID;
						scaningDto.WallList.Add(newScaningWallDto1);
						
						ScanningWallDto newScaningWallDto2 = new ScanningWallDto();
						newScaningWallDto2.BeginPointGUID = scaningPointDto1.gUID;
						newScaningWallDto2.EndPointGUID = scaningWallDto.EndPointGUID;
						scaningDto.WallList.Add(newScaningWallDto2);
						scaningDto.WallList.Remove(scaningWallDto);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList");
			// Drops repeated walls, whether they match in the same direction or reversed. Walking
			// backwards, a wall is removed once another wall matches it. The earlier copy then
			// finds no partner and stays, so one wall of each pair survives.
			for (int i = scaningDto.WallList.Count-1;i>=0;i--)
			{
				ScanningWallDto scaningWallDto1 = scaningDto.WallList[i];
				foreach (ScanningWallDto scaningWallDto2 in scaningDto.WallList)
				{
					if(scaningWallDto1 == scaningWallDto2)continue;
					if (scaningWallDto2.BeginPointGUID == scaningWallDto1.BeginPointGUID && scaningWallDto2.EndPointGUID == scaningWallDto1.EndPointGUID)
					{
						scaningDto.WallList.Remove(scaningWallDto1);
						break;
					}
					if (scaningWallDto2.EndPointGUID == scaningWallDto1.BeginPointGUID && scaningWallDto2.BeginPointGUID == scaningWallDto1.EndPointGUID)
					{
						scaningDto.WallList.Remove(scaningWallDto1);
						break;
					}
					if (scaningWallDto2.BeginPointGUID == scaningWallDto1.EndPointGUID && scaningWallDto2.EndPointGUID == scaningWallDto1.BeginPointGUID)
					{
						scaningDto.WallList.Remove(scaningWallDto1);
						break;
					}


				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 1");
			// Extends dead-end walls. If an end point is used by only this wall, the code searches
			// the other points that pass isPointOnSegmentOrLine for the wall's line and lie beyond
			// that end. It picks the one nearest to the end and adds a wall to it if that distance
			// is under 150. For example, wall (0,0)→(100,0) with a dangling begin and a point at
			// (-80,0) gains the wall (-80,0)→(0,0).
			for (int i=scaningDto.WallList.Count-1;i>=0;i--)
			{
				ScanningWallDto scaningWallDto = scaningDto.WallList[i];
				int number1 = GetScanningPointUsedWallNum(scaningDto, scaningWallDto.BeginPointGUID);
				int number2 = GetScanningPointUsedWallNum(scaningDto, scaningWallDto.EndPointGUID);
				ScanningPointDto point1 = GetScanningPointDtoByGUID(scaningDto, scaningWallDto.BeginPointGUID);
				ScanningPointDto point2 = GetScanningPointDtoByGUID(scaningDto, scaningWallDto.EndPointGUID);
				UnityEngine.Vector2 v1 = new UnityEngine.Vector2((float)point1.x, (float)point1.y);
				UnityEngine.Vector2 v2 = new UnityEngine.Vector2((float)point2.x, (float)point2.y);
				if (number1 == 1)
				{
					bool isFrist = true;
					float tempDis = 0;
					ScanningPointDto targetPoint = null;
					foreach (ScanningPointDto item in scaningDto.PointList)
					{
						if (item.gUID != scaningWallDto.BeginPointGUID && item.gUID != scaningWallDto.EndPointGUID)
						{
							UnityEngine.Vector2 v = new UnityEngine.Vector2((float)item.x, (float)item.y);
							if (shareMathD.isPointOnSegmentOrLine(v2, v1, v) && Vector2.Distance(v2, v) > Vector2.Distance(v1,v))
							{
								if(isFrist){
									isFrist = false;
									targetPoint = item;
									tempDis = Vector2.Distance(v1, v);
								}else{
									if(Vector2.Distance(v1, v) < tempDis){
										targetPoint = item;
										tempDis =  Vector2.Distance(v1, v);
									}
								}
							}
						}
					}
					if(targetPoint != null && tempDis < 150f){
						ScanningWallDto scaningWallDto1 = new ScanningWallDto();
						scaningWallDto1.BeginPointGUID = targetPoint.gUID;
						scaningWallDto1.EndPointGUID = scaningWallDto.BeginPointGUID;
						scaningDto.WallList.Add(scaningWallDto1);
					}
				} 
				if (number2 == 1)	
				{
					bool isFrist = true;
					float tempDis = 0;
					ScanningPointDto targetPoint = null;
					foreach (ScanningPointDto item in scaningDto.PointList)
					{
						if (item.gUID != scaningWallDto.BeginPointGUID && item.gUID != scaningWallDto.EndPointGUID)
						{
							UnityEngine.Vector2 v = new UnityEngine.Vector2((float)item.x, (float)item.y);
							if (shareMathD.isPointOnSegmentOrLine(v1, v2, v) && Vector2.Distance(v1, v) > Vector2.Distance(v2,v))
							{
								if(isFrist){
									isFrist = false;
									targetPoint = item;
									tempDis = Vector2.Distance(v2, v);
								}else{
									if(Vector2.Distance(v2, v) < tempDis){
										targetPoint = item;
										tempDis =  Vector2.Distance(v2, v);
									}
								}
							}
						}
					}
					if (targetPoint != null && tempDis < 150f){
						ScanningWallDto scaningWallDto1 = new ScanningWallDto();
						scaningWallDto1.BeginPointGUID = scaningWallDto.EndPointGUID;
						scaningWallDto1.EndPointGUID = targetPoint.gUID;
						scaningDto.WallList.Add(scaningWallDto1);
					}
				} 
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 2");
			// Removes in-between points on straight runs. A point used by exactly two walls, whose
			// two neighbours pass ThreePointInLine with it, is deleted together with both walls.
			// One wall joining the neighbours replaces them, so A–P–B on one line becomes A–B.
			for (int i=	scaningDto.PointList.Count-1; i>=0;i--)
			{
				ScanningPointDto scanPointDto = scaningDto.PointList[i];
				if(scanPointDto == null || GetScanningPointUsedWallNum(scaningDto, scanPointDto.gUID) != 2) continue;
				List<ScanningWallDto> tempWalls = GetScanningPointUsedWall(scaningDto, scanPointDto.gUID);
				if(tempWalls != null && tempWalls.Count >= 2){
					ScanningWallDto scanWallDto1 = tempWalls[0];
					ScanningWallDto scanWallDto2 = tempWalls[1];
					ScanningPointDto scanPointDto1 = null;
					ScanningPointDto scanPointDto2 = null;
					if(scanWallDto1 != null && scanWallDto2 != null){
						if(scanWallDto1.BeginPointGUID == scanPointDto.gUID){
							scanPointDto1 = GetScanningPointDtoByGUID(scaningDto,scanWallDto1.EndPointGUID);
						}else{
							scanPointDto1 = GetScanningPointDtoByGUID(scaningDto,scanWallDto1.BeginPointGUID);
						}

						if(scanWallDto2.BeginPointGUID == scanPointDto.gUID){
							scanPointDto2 = GetScanningPointDtoByGUID(scaningDto,scanWallDto2.EndPointGUID);
						}else{
							scanPointDto2 = GetScanningPointDtoByGUID(scaningDto,scanWallDto2.BeginPointGUID);
						}

						if(scanPointDto1 != null && scanPointDto2 != null){

							UnityEngine.Vector2 v = new UnityEngine.Vector2((float)scanPointDto.x, (float)scanPointDto.y);
							UnityEngine.Vector2 v1 = new UnityEngine.Vector2((float)scanPointDto1.x, (float)scanPointDto1.y);
							UnityEngine.Vector2 v2 = new UnityEngine.Vector2((float)scanPointDto2.x, (float)scanPointDto2.y);		
							if(shareMathD.ThreePointInLine(v1,v,v2)){
								scaningDto.PointList.Remove(scanPointDto);
								scaningDto.WallList.Remove(scanWallDto1);
								scaningDto.WallList.Remove(scanWallDto2);

								ScanningWallDto newScanningWall = new ScanningWallDto();
								newScanningWall.BeginPointGUID = scanPointDto1.gUID;
								newScanningWall.EndPointGUID = scanPointDto2.gUID;
								scaningDto.WallList.Add(newScanningWall);	
								
							}
						}
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create json");
			// Moves points into plan coordinates, centred on the image, with y flipped so it
			// points up. For example, with curW=800 and curH=600, the scan point (100,50) becomes
			// (-300,250). When a size is 0, that axis is only copied or negated.
			foreach (ScanningPointDto scaningPointDto in scaningDto.PointList)
			{
				RoomPointDto roomPointDto = new RoomPointDto();
				roomPointDto.gUID = scaningPointDto.gUID;
				if (curW != 0)
				{
					roomPointDto.x = scaningPointDto.x - (curW / 2);
				}
				else
				{
					roomPointDto.x = scaningPointDto.x;
				}

				if (curH != 0)
				{
					roomPointDto.y = -(scaningPointDto.y - (curH / 2));
				}
				else
				{
					roomPointDto.y = -scaningPointDto.y;
				}
				ShareMethods.currentProgramData.PointList.Add(roomPointDto);
			}

			foreach (ScanningWallDto scaningWallDto in scaningDto.WallList)
			{
				// Walls whose two ends merged into the same point are dropped. Each kept wall gets
				// a fresh GUID and the shared line width as its thickness.
				if(scaningWallDto.BeginPointGUID == scaningWallDto.EndPointGUID) continue;
				RoomWallDto roomWallDto = new RoomWallDto();
				roomWallDto.gUID = Guid.NewGuid().ToString();
				roomWallDto.BeginPointGUID = scaningWallDto.BeginPointGUID;
				roomWallDto.EndPointGUID = scaningWallDto.EndPointGUID;
				roomWallDto.DeleteStatus = 0;
				roomWallDto.thickness = ShareMethods.lineWidth;
				ShareMethods.currentProgramData.WallList.Add(roomWallDto);
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue === null");
		}
		ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson set go3DBtn");

		ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create room");
		//创建房间
		if (ShareMethods.currentProgramData.PointList.Count > 0
		    && ShareMethods.currentProgramData.WallList.Count > 0)
		{
			// Drawing objects are made only when both lists are non-empty, but this includes any
			// points or walls already in currentProgramData and not only the scanned ones.
			foreach (RoomPointDto roomPointDto in ShareMethods.currentProgramData.PointList)
			{
				DrawHouseImage.current.CreatePointGObj(roomPointDto, new UnityEngine.Vector3((float)roomPointDto.x, (float)roomPointDto.y, 0), true);
			}

			DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
		}
		// The layout is written and the room model is built before the loading flag is cleared,
		// whether or not the JSON was null.
		ShareMethods.shareMethods.writeCurHouseLayoutData();
		DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
		CUserInterface.fnSetLoading("0");

		// Fits the plan into a 1024×768 view. Zoom changes only when the plan is larger in both
		// directions, and the smaller ratio wins. For example, curW=2048 and curH=1024 give 0.5
		// and 0.75, so s=0.5, raised to minScaleSize if it is below that. If curW or curH is 0,
		// the float quotient is infinite and the zoom is left alone.
		float sw = 1024/curW;
		float sh = 768/curH;
		if(sw < 1 && sh < 1){
			float s = 1;
			if(sw < sh){
				s = sw;
			}else{
				s = sh;
			}

			if(s < PlatformDefaultValue.minScaleSize){
				s = PlatformDefaultValue.minScaleSize;
			}
			
			curScaleSize = s;
			setCur2DDisplayScale(curScaleSize);
		}
		ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson end");
	}
	#endregion

	#region 缩放相关

	/// <summary>
	/// 在2DSence中设置为同样的比例
	/// </summary>
	/// <param name="setScale"></param>
	public void setCur2DDisplayScale(float setScale)
	{	
		ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  start");
		// The house anchor takes the zoom. Labels and wall borders then get the inverse scale, so
		// their on-screen size stays the same.
		curScaleSize = setScale;
		GlobalObject.houseAnchor.transform.localScale = new Vector3(setScale, setScale, setScale);
		// For example, setScale 0.5 gives 2, so a label inside the half-size anchor is drawn at
		// its normal size.
		float tempcurScaleSize = 1 / setScale;
		for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
		{
			GameObject line = GlobalObject.lines.transform.GetChild(i).gameObject;
			// Selection-state helper children and inactive lines have no label or border to
			// rescale, so they are skipped. Every other child must contain Sprite_B, Border1 and
			// Border2, or the lookups below throw.
			if (line.name == "wall_choosestate"
				|| line.activeSelf == false
				|| line.name == "ChooesWallState")
			{
				continue;
			}
			UILabel wallLabelTemp = line.transform.Find("Sprite_B").GetComponentInChildren<UILabel>();
			GameObject wallBorder1 = line.transform.Find("Border1").gameObject;
			GameObject wallBorder2 = line.transform.Find("Border2").gameObject;
			// A negative label y-scale marks a mirrored wall. The negative sign is kept so its
			// text and borders stay mirrored after rescaling.
			if (wallLabelTemp.transform.localScale.y < 0)
			{
				wallBorder1.transform.localScale = new Vector3(1, -tempcurScaleSize, 1);
				wallBorder2.transform.localScale = new Vector3(1, -tempcurScaleSize, 1);
				wallLabelTemp.transform.localScale = new Vector3(tempcurScaleSize, -tempcurScaleSize, tempcurScaleSize);
			}
			else
			{
				wallBorder1.transform.localScale = new Vector3(1, tempcurScaleSize, 1);
				wallBorder2.transform.localScale = new Vector3(1, tempcurScaleSize, 1);
				wallLabelTemp.transform.localScale = new Vector3(tempcurScaleSize, tempcurScaleSize, tempcurScaleSize);
			}
		}

		FurnitureMarginLine.Instance.changeNumScale(tempcurScaleSize);
		FurnitureSize2D.Instance.changeNumScale(tempcurScaleSize);	
		ShareMethods.shareMethods.distanceLineController.changeNumScale(tempcurScaleSize);
	
		ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  1");
		List<GaiaRoom> tempGaiaRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
		if(tempGaiaRooms != null && tempGaiaRooms.Count > 0){
			foreach (GaiaRoom gaiaRoomTemp in tempGaiaRooms)
			{					
				// currentClickRoomGUID is set to each room in turn while its walls are processed,
				// so afterwards it holds the last room's GUID.
				ShareMethods.currentClickRoomGUID = gaiaRoomTemp.GUID;
				foreach (GaiaWall gaiaWallTemp in gaiaRoomTemp.GetWalls())
				{									
					if(gaiaWallTemp.isSetted){
						GameObject tempWallAcc = AccurateDrawShareMathods.current.get2DWallGObjByName(gaiaWallTemp.GUID);
						if(tempWallAcc != null){
							UILabel tempWaLabelAcc = tempWallAcc.GetComponentInChildren<UILabel>();
							if(tempWaLabelAcc != null){						
								tempWaLabelAcc.transform.localScale = new Vector3(tempcurScaleSize, tempcurScaleSize, tempcurScaleSize);
								drawRoomScript.numScale = tempcurScaleSize;
							}
						}
					}
				}			
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  2");

		// The anchor is recentred after scaling, and the wall-within display then receives the
		// same scale.
		GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
		ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  end");
		WallWithinController.current.setWallWithinDisplayScale(setScale, null);
	}
	
	public void SlidersetCur2DDisplayScalebegin(float setScale)
	{
		// Casts a ray through the screen centre with the 2D camera. The pivot parent moves to each
		// hit, so the last hit in the returned array decides where the zoom centres. If nothing is
		// hit, the pivot keeps its old position.
		RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2), GlobalObject.camera2D), Mathf.Infinity);
		foreach (RaycastHit hit in hits)
		{
			houseAnParent.position = hit.point;
		}
		// The pivot copies the anchor's current scale and is flattened to z 0 before the anchor is
		// re-parented, so zooming then scales around the screen centre.
		houseAnParent.localScale = GlobalObject.houseAnchor.transform.localScale;
		houseAnParent.localPosition = new Vector3(houseAnParent.localPosition.x, houseAnParent.localPosition.y, 0);
		GlobalObject.houseAnchor.transform.parent = houseAnParent;
		GlobalObject.houseAnchor.transform.localPosition = new Vector3(GlobalObject.houseAnchor.transform.localPosition.x,
		                                                               GlobalObject.houseAnchor.transform.localPosition.y, 0);
		curScaleSize = setScale;
		setCurHouseAnParentScale();
	}

	public void SlidersetCur2DDisplayScaleEnd()
	{
		// Ends the zoom gesture by putting houseParent back under the 2D camera and flattening the
		// anchor's z. Each reference is checked first, so a missing camera leaves the hierarchy as
		// it is.
		if(houseParent != null
			&& GlobalObject.camera2D != null 
			&& GlobalObject.camera2D.transform != null){
			houseParent.transform.parent = GlobalObject.camera2D.transform;
			GlobalObject.houseAnchor.transform.localPosition = new Vector3(GlobalObject.houseAnchor.transform.localPosition.x,
			                                                               GlobalObject.houseAnchor.transform.localPosition.y, 0);
		}

	}
	#endregion

	#region 图片加载相关

	private void refreshImageData()
	{
		ShareMethods.shareMethods.AddLogStrMessage("refreshImageData  start");
		// Server image records for the current house are matched by GUID against the local
		// solutionTextures. Only records already in the local list are updated, and local entries
		// are never added or removed.
		List<D3ProductScreenshotRelationshipDto> imageLayout = CSencesController.Instance.fnGetHouseImageByHouseGUID(ShareMethods.currentProgramData.gUID);
		if (imageLayout.Count > 0)
		{
			if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
			{
				foreach (D3ProductScreenshotRelationshipDto itemData in ShareMethods.currentProgramData.solutionTextures)
				{
					foreach (D3ProductScreenshotRelationshipDto item in imageLayout)
					{						
						if (item.gUID == itemData.gUID)
						{
							// Empty URLs from the server do not overwrite stored ones. A non-empty
							// download URL fills both the short and the full URL fields.
							if(! string.IsNullOrEmpty(item.downLoadUrl)){
								itemData.downLoadUrl = item.downLoadUrl;
								itemData.downLoadAllUrl = item.downLoadUrl;
							}
							
							if(! string.IsNullOrEmpty(item.SmallImageUrl)){
								itemData.SmallImageUrl = item.SmallImageUrl;
							}
							
							itemData.Type = item.Type;
							itemData.isMainPhoto = item.isMainPhoto;
							// A texture marked as main photo copies its URLs into the program's
							// main image names. If several are marked, the last match wins.
							if (itemData.isMainPhoto)
							{
								ShareMethods.currentProgramData.MainImageFullName = itemData.downLoadAllUrl;
								ShareMethods.currentProgramData.MainSmallImageFullName = itemData.SmallImageUrl;
							}
							
							// A render progress of zero or less is not copied, so the stored value
							// is kept. Either way, the search stops at the first GUID match.
							if(item.CloudRenderProgress <= 0)
								break;
							itemData.CloudRenderProgress = item.CloudRenderProgress;
							
							break;
						}
						
					}
				}
			}
		}
		imageLayout.Clear();
		imageLayout = null;

		List<int> getRenderIDs = new List<int>();
		if(ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0){
			foreach (var item in ShareMethods.currentProgramData.solutionTextures)
			{
				// Only textures of these type codes contribute their CloudRenderID. The list has
				// no repeats, so each ID is requested once.
				if (item.Type == 1 
					|| item.Type == 2 
					|| item.Type == 3
					|| item.Type == 4
					|| item.Type == 7
					|| item.Type == 8
					|| item.Type == 9
					) 
				{
					if(! getRenderIDs.Contains(item.CloudRenderID)){
						getRenderIDs.Add(item.CloudRenderID);
					}
				}
			}
		}

		if(getRenderIDs.Count > 0){
			// The request is sent only when at least one ID was collected. Its result arrives in
			// GetRenderImageCallBack.
			PCController.pcController.personGetRenderImage(0, 0 ,0 ,0 ,getRenderIDs, GetRenderImageCallBack);
		}
		ShareMethods.shareMethods.AddLogStrMessage("refreshImageData  end");
	}

	private void GetRenderImageCallBack(bool state, GetRenderImageResponseResultData data)
	{
		// The state flag is not read. For each image in a successful response, its light package
		// is stored under its ID, and an ID already in the dictionary keeps its first value.
		if (data.IsOperationSuccess)
		{
			foreach (var item in data.Result.Images)
			{
				if (!ShareMethods.shareMethods.renderedImageLightPackageDic.ContainsKey(item.ID))
				{
					ShareMethods.shareMethods.renderedImageLightPackageDic.Add(item.ID, item.RenderLightPackage);
				}
			}
		}
	}
	#endregion

	#region ios相关
	public void setHouseJsonToU3D(string jsonvalue,bool isDeleteLog)
	{
		// Mobile builds refresh the tip panel language first. Wall marking is then reset to
		// centre-line mode before any house data is read.
		if(ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android){
			MobileUIManager.GetWindow<MobileTipPanel>().changeUILanguage();
		}
		wallMarkingLineType = WallMarkingLine.CenterWall;
		mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CallerStartTime,null);
		ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  start jsonvalue = " + jsonvalue + " isDeleteLog" + isDeleteLog.ToString(),true);

		// JSON text cannot hold NaN or infinity, so these tokens are rewritten as 0 before
		// deserializing. NaN.0 is replaced first.
		jsonvalue = jsonvalue.Replace("NaN.0","0");
		jsonvalue = jsonvalue.Replace("-Infinity.0","0");

		mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckOne,null);
		try{

			mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckTwo,null);	
			PlayU3DData iOSPD = JsonConvert.DeserializeObject<PlayU3DData>(jsonvalue);
			// The solution-library flag is taken from the JSON only on platforms other than
			// Windows and WebGL. Once it is set, 2D and 3D are locked.
			if(ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL){
				ShareMethods.isOpenSolutionLibrary = iOSPD.isOpenSolutionLibrary;
			}
			if(ShareMethods.isOpenSolutionLibrary){
				CSencesController.Instance.IsLock2Dand3D = true;
			}
			// Loading continues in a coroutine. The handle is stored in readJsonCoroutine, and the
			// success log is written as soon as the coroutine starts.
			readJsonCoroutine =  StartCoroutine(CurrentProgramDataJsonToObject(iOSPD ,isDeleteLog,true));
			mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckThree,"样板间读取成功");
			ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  样板间读取成功" ,true);
		}catch(Exception e){
			mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckTwo,null);
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("样板间读取失败 : " + e.Message, 0);
			// On a parse error, a toast shows the message and an empty solution with ID 0 is
			// loaded instead. The same coroutine still runs, so the scene is built either way.
			PlayU3DData iOSPD = JsonConvert.DeserializeObject<PlayU3DData>("{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}") ;
			readJsonCoroutine =  StartCoroutine(CurrentProgramDataJsonToObject(iOSPD,isDeleteLog,true));

			mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckThree,"样板间读取失败 : "  + e.Message + " jsonValue = " + jsonvalue);
			ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  样板间读取失败: " + e.Message,true);
		}
		mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.EndTime,null);
		mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CallerEndTime,null);
		ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  end" ,true);
	}
	#endregion

	#region 案例

	private List<Vector2> GetInteriorWallPointByRoomAndPoint(List<Vector2> tempV2s, out Polygon2 polygon)
	{
		ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  start");
		List<Vector2> targetV2s = new List<Vector2>();
		polygon = null;
		// With fewer than 3 points there is no polygon. The input list itself is returned and
		// polygon stays null.
		if (tempV2s.Count >= 3)
		{
			ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  1");
			polygon = new Polygon2(tempV2s.ToArray());
			for (int i = 0; i < tempV2s.Count; i++)
			{
				polygon[i] = new Vector2(tempV2s[i].x, tempV2s[i].y);
			}
			// The edges are recomputed after the vertices are set, so the containment tests below
			// use the current outline.
			polygon.UpdateEdges(); 
			
			for (int i = 0; i < tempV2s.Count; i++)
			{
				Vector2 curV2 = tempV2s[i];
				Vector2 preV2 = Vector2.zero;
				Vector2 nextV2 = Vector2.zero;
				if (i == 0)
				{
					preV2 = tempV2s[tempV2s.Count - 1];
					nextV2 = tempV2s[i + 1];
				}
				else if (i == tempV2s.Count - 1)
				{
					preV2 = tempV2s[i - 1];
					nextV2 = tempV2s[0];
				}
				else
				{
					preV2 = tempV2s[i - 1];
					nextV2 = tempV2s[i + 1];
				}
				
				// For each corner, both adjacent edges go through shareMathD.getp with 5, and the
				// four results are used as two candidate segments, points 0–1 and 2–3. A candidate
				// counts as inside when its midpoint is inside the polygon.
				Vector2[] preV2s = shareMathD.getp(preV2, curV2, 5);
				Vector2 pre1 = shareMathD.GetCenterPoint(preV2s[0], preV2s[1]);
				Vector2 pre2 = shareMathD.GetCenterPoint(preV2s[2], preV2s[3]);
				bool ispre1 = polygon.ContainsSimple(pre1);
				bool ispre2 = polygon.ContainsSimple(pre2);
				
				Vector2[] nextV2s = shareMathD.getp(curV2, nextV2, 5);
				Vector2 next1 = shareMathD.GetCenterPoint(nextV2s[0], nextV2s[1]);
				Vector2 next2 = shareMathD.GetCenterPoint(nextV2s[2], nextV2s[3]);
				bool isnext1 = polygon.ContainsSimple(next1);
				bool isnext2 = polygon.ContainsSimple(next2);
				
				// The first inside pair in this order supplies the corner, found by intersecting
				// the two chosen segments. A corner with no inside candidate adds nothing, so the
				// result can be shorter than the input.
				if (ispre1 & isnext1)
				{
					Vector2 newVetor = shareMathD.GetSegmentIntersection(preV2s[0], preV2s[1], nextV2s[0], nextV2s[1]);
					targetV2s.Add(newVetor);
				}
				else if (ispre1 & isnext2)
				{
					Vector2 newVetor = shareMathD.GetSegmentIntersection(preV2s[0], preV2s[1], nextV2s[2], nextV2s[3]);
					targetV2s.Add(newVetor);
				}
				else if (ispre2 & isnext1)
				{
					Vector2 newVetor = shareMathD.GetSegmentIntersection(preV2s[2], preV2s[3], nextV2s[0], nextV2s[1]);
					targetV2s.Add(newVetor);
				}
				else if (ispre2 & isnext2)
				{
					Vector2 newVetor = shareMathD.GetSegmentIntersection(preV2s[2], preV2s[3], nextV2s[2], nextV2s[3]);
					targetV2s.Add(newVetor);
				}
				
			}
			return targetV2s;
		} 
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  2");
			return tempV2s;
		}
	}
	private void addTransformationGUID(string originalGUID, string gaiaGUID){
		ShareMethods.shareMethods.AddLogStrMessage("addTransformationGUID  start");
		// Records one original-to-new GUID pair in transformationGUIDs. Repeated pairs are not
		// checked, so calling it twice stores two entries.
		TransformationHouseLayoutData tfhld = new TransformationHouseLayoutData();
		tfhld.originalGUID = originalGUID;
		tfhld.gaiaNewGUID = gaiaGUID;
		this.transformationGUIDs.Add(tfhld);
		ShareMethods.shareMethods.AddLogStrMessage("addTransformationGUID  end");
	}
	#endregion
}
