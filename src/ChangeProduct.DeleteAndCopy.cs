/*
 * Deletes and copies furniture items, each kept as a RoomProductDto record plus a 2D object and a
 * 3D object whose names start with the record's GUID. Deletion finds the record from the object
 * name. Grouped items go to GroupController. Other items have their record flagged deleted, their
 * 2D object hidden, their 3D object destroyed, and their labels, lines, bedding links and undo
 * entries dealt with. Copying clones the record with fresh GUIDs, places the copy one width to the
 * right of its source or of that source's last copy, pulls it back inside the room walls when
 * needed, then instantiates both objects and registers them. lastCopyGUID and lastCopyV2 carry the
 * last copy's source and position between calls, so repeated copies step along in a row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public partial class ChangeProduct : MonoBehaviour
{
	/// <summary>
	/// Removes the item shown by _Obj, which is a 3D object when Is3D is true and a 2D object
	/// otherwise. Undo entries are only written when isInsertUndoAndRedo is true. A null object or
	/// a name with no matching record returns before any of the final view refresh runs.
	/// </summary>
	public void DeleteFurniture(GameObject _Obj, bool isInsertUndoAndRedo, bool Is3D)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteFurniture start Is3D =" + Is3D, false);
		if (_Obj == null)
		{
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin", false);
		GameObject ga2DObj = null;
		GameObject ga3DObj = null;
		FurnitureInfo3D _furnitureInfo3D = null;
		RoomProductDto _DelprodDto = null;
		// The record GUID is the part of the name before the first underscore. A 3D name such as
		// "<guid>_3D" and a bare 2D name both give the same GUID.
		if (_Obj != null && _Obj.name != null && _Obj.name.Split('_', StringSplitOptions.None).Length != 0)
		{
			ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 1111", false);
			_DelprodDto = ShareMethods.GetProductDataByGUID(_Obj.name.Split('_', StringSplitOptions.None)[0]);
		}
		if (_DelprodDto == null)
		{
			return;
		}
		HouseGroupProduct tempHouseLevel2Group = null;
		HouseGroupProduct tempHouseLevel1Group = null;
		GroupController.Instance.GetProductInGroupAndLevel1Group(_DelprodDto.gUID, out tempHouseLevel2Group, out tempHouseLevel1Group);
		// An item inside a level-1 group is handed to delGroup whole. None of the per-item cleanup
		// below runs for it.
		if (tempHouseLevel1Group != null)
		{
			GroupController.Instance.delGroup(tempHouseLevel2Group, tempHouseLevel1Group, Is3D, isInsertUndoAndRedo);
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 2", false);
			ShareMethods.shareMethods.deleteDefaultLightByProGUID(_DelprodDto.gUID);
			ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin cHouseLeve1Group==null", false);
			ShareMethods.shareMethods.removeProToUsed(_DelprodDto.productID);
			// Keeps the room's CurRoomhasDiTai count matching the increment made when such an
			// item is copied, in either view.
			if (_DelprodDto.categoryID == 22180)
			{
				DrawRoomScript.drawRoomScript.CurRoomhasDiTai--;
			}
			// In 3D the 2D counterpart is only looked up when a FurnitureInfo3D was found. The
			// info is taken from the object getXNT returns when there is one, and from the root
			// otherwise.
			if (Is3D)
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin Is3D", false);
				ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
				DrawWallSizeInfo.current.currentXNT = null;
				ga3DObj = _Obj;
				GameObject _XNTXObj = CHouse3D_Drag.getXNT(ga3DObj);
				if (_XNTXObj != null)
				{
					_furnitureInfo3D = _XNTXObj.GetComponent<FurnitureInfo3D>();
				}
				else if (ga3DObj.GetComponent<FurnitureInfo3D>() != null)
				{
					_furnitureInfo3D = ga3DObj.GetComponent<FurnitureInfo3D>();
				}
				if (_furnitureInfo3D != null)
				{
					ga2DObj = ShareMethods.GetProductGObj(_DelprodDto.gUID, null);
				}
				if (isInsertUndoAndRedo)
				{
					// The 3D undo entry is written here, before anything is removed. The 2D entry
					// below is skipped in 3D mode, so only one entry is recorded per delete.
					CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, _DelprodDto, "", null);
				}
			}
			else
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin ! Is3D", false);
				ga2DObj = _Obj;
				// In 2D the 3D object is found from the 2D object's name. It may be absent, in
				// which case only the 2D cleanup runs.
				ga3DObj = ShareMethods.GetProduct3DGObj(ga2DObj.name);
				if (ga3DObj != null)
				{
					GameObject _XNTXObj2 = CHouse3D_Drag.getXNT(ga3DObj);
					if (_XNTXObj2 != null)
					{
						_furnitureInfo3D = _XNTXObj2.GetComponent<FurnitureInfo3D>();
					}
					else if (ga3DObj.GetComponent<FurnitureInfo3D>() != null)
					{
						_furnitureInfo3D = ga3DObj.GetComponent<FurnitureInfo3D>();
					}
				}
			}
			// 2D cleanup: dimension lines and labels go first while the object still exists. Then
			// the object is deactivated, not destroyed, and its record stays in the data with
			// DeleteStatus set to 1.
			if (ga2DObj != null)
			{
				ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(ga2DObj.name, true, null);
				ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null", false);
				FurnitureSize2D.Instance.deleteFurnitureChangeFurnitureLabel(_DelprodDto, ga2DObj, null);
				FurnitureSize2D.Instance.DestroyLabel(ga2DObj.name);
				if (isInsertUndoAndRedo && !Is3D)
				{
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteFurniture, null, null, null, _DelprodDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
				}
				ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null 2", false);
				ga2DObj.SetActive(false);
				if (ga3DObj != null)
				{
					ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null 3", false);
					ShareMethods.shareMethods.clearAllminiDontUsedTex(null, ga3DObj, true);
					UnityEngine.Object.Destroy(ga3DObj);
				}
				ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null 4", false);
				_DelprodDto.DeleteStatus = 1;
				// For these categories the bed and bedding records point at each other through
				// BeddingGUID. The link on the partner record is cleared so it no longer refers to
				// a deleted item.
				if (_DelprodDto.categoryID == 3175 || _DelprodDto.categoryID == 1010 || _DelprodDto.categoryID == 22400)
				{
					if (!string.IsNullOrEmpty(_DelprodDto.BeddingGUID))
					{
						RoomProductDto tempBeddingDto = ShareMethods.GetProductDataByGUID(_DelprodDto.BeddingGUID);
						if (tempBeddingDto != null)
						{
							tempBeddingDto.BeddingGUID = null;
						}
					}
				}
				ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null 5", false);
			}
			// Runs in either mode whenever both the 3D object and its info were found. It resets
			// the highlight colour of items the deleted one was overlapping, then removes the
			// lines and column parts tied to the record.
			if (ga3DObj != null && _furnitureInfo3D != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin 3dGObj != null", false);
				foreach (GameObject item in _furnitureInfo3D.currentOverlapFurs)
				{
					if (item != null)
					{
						CHouse3D_Drag.setObjectColorWithChild(item, CHouse3D_Drag.outColor);
					}
				}
				ShareMethods.shareMethods.clearAllminiDontUsedTex(null, ga3DObj, true);
				UnityEngine.Object.Destroy(ga3DObj);
				if (ga2DObj != null)
				{
					ga2DObj.SetActive(false);
				}
				DownloadAndCreateAssect.downloadAndCreateAssect.DeleteTiJiaoXianAndDingXianByRoomProDto(_DelprodDto);
				DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(_DelprodDto, true, null, false);
				DownloadAndCreateAssect.downloadAndCreateAssect.DeleteZhuZiWithProDto(_DelprodDto, isInsertUndoAndRedo, Is3D);
				_DelprodDto.DeleteStatus = 1;
				if (_DelprodDto.categoryID == 3175 || _DelprodDto.categoryID == 1010 || _DelprodDto.categoryID == 22400)
				{
					// The partner is only looked up when BeddingGUID is longer than five
					// characters. An empty or short value is treated as no link.
					if (_DelprodDto.BeddingGUID != null && _DelprodDto.BeddingGUID.Length > 5)
					{
						RoomProductDto tempBeddingDto2 = ShareMethods.GetProductDataByGUID(_DelprodDto.BeddingGUID);
						if (tempBeddingDto2 != null)
						{
							tempBeddingDto2.BeddingGUID = null;
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 333", false);
		// Final view refresh for the mode in use. In 3D the current selection is cleared and every
		// cabinet collision is checked again, since the removed item may have been the one
		// overlapping.
		if (!Is3D)
		{
			DrawLineTo2D.current.OnDragMoveEnd();
			DrawLineTo2D.current.clearCurDrawLine2DProduct();
		}
		else
		{
			gaCurrenChoose3D = null;
			DrawWallSizeInfo.current.OnTapChooseEnd();
			CheckCabinetCollider.checkAllCabinetCollider();
		}
		ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture end", false);
		ShareMethods.CheckZuHeBtnShowOrHidden();
		ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
	}

	/// <summary>
	/// Records which source was copied last and where its copy was placed. The next copy of the
	/// same source is then put one width further along from that point.
	/// </summary>
	public void setLastCopyGUIDAndV2(string guid, Vector2 v2)
	{
		lastCopyGUID = guid;
		lastCopyV2 = v2;
	}

	/// <summary>
	/// Resets the last-copy state so the next copy is placed beside its own source. It also puts
	/// the two wall-decor copy fields back to their starting values.
	/// </summary>
	public void clearLastCopyGUID()
	{
		lastCopyGUID = null;
		lastCopyV2 = Vector2.zero;
		copy3DWallDecorLastV3 = Vector3.zero;
		copy3DWallDecorMoveLeft = true;
	}

	/// <summary>
	/// Coroutine that copies the item shown by _Obj, in the view given by Is3D. It yields to
	/// GroupController.copyGroup for grouped items and waits one frame before building column
	/// lines. It has to be run with StartCoroutine or yielded from another coroutine.
	/// </summary>
	public IEnumerator FurnitureCopyTo(GameObject _Obj, bool Is3D)
	{
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo start Is3D= " + Is3D, false);
		if (_Obj != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo begin", false);
			GameObject _ga2DObj = null;
			GameObject _ga3DObj = null;
			FurnitureInfo3D _furnitureInfo3D = null;
			if (Is3D)
			{
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 1", false);
				_ga3DObj = _Obj;
				GameObject _XNT3DObj = CHouse3D_Drag.getXNT(_ga3DObj);
				if (_XNT3DObj != null)
				{
					_furnitureInfo3D = _XNT3DObj.GetComponent<FurnitureInfo3D>();
				}
				else if (_ga3DObj.GetComponent<FurnitureInfo3D>() != null)
				{
					_furnitureInfo3D = _ga3DObj.GetComponent<FurnitureInfo3D>();
				}
				if (_furnitureInfo3D != null)
				{
					_ga2DObj = ShareMethods.GetProductGObj(_furnitureInfo3D.myProGUID, null);
				}
			}
			else
			{
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 2", false);
				_ga2DObj = _Obj;
				_ga3DObj = ShareMethods.GetProduct3DGObj(_ga2DObj.name);
				if (_ga3DObj != null)
				{
					GameObject _XNTXObj = CHouse3D_Drag.getXNT(_ga3DObj);
					if (_XNTXObj != null)
					{
						_furnitureInfo3D = _XNTXObj.GetComponent<FurnitureInfo3D>();
					}
					else if (_ga3DObj.GetComponent<FurnitureInfo3D>() != null)
					{
						_furnitureInfo3D = _ga3DObj.GetComponent<FurnitureInfo3D>();
					}
				}
				else
				{
					// With no 3D object, the info is read straight off the 2D object, which may
					// itself carry a FurnitureInfo3D.
					_furnitureInfo3D = _ga2DObj.GetComponent<FurnitureInfo3D>();
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 3", false);
			if (_furnitureInfo3D != null)
			{
				RoomProductDto _prodDto = _furnitureInfo3D.GetMyProductDto();
				HouseGroupProduct tempHouseLevel2Group = null;
				HouseGroupProduct tempHouseLevel1Group = null;
				if (_prodDto != null)
				{
					GroupController.Instance.GetProductInGroupAndLevel1Group(_prodDto.gUID, out tempHouseLevel2Group, out tempHouseLevel1Group);
				}
				if (tempHouseLevel1Group != null)
				{
					// Grouped items are copied as a whole group. The last-copy state is passed
					// along so group copies can also step along in a row.
					yield return GroupController.Instance.copyGroup(tempHouseLevel2Group, tempHouseLevel1Group, Is3D, lastCopyGUID, lastCopyV2);
				}
				else if (_prodDto != null)
				{
					// Items of categories that exist only in 3D take a separate copy path, and
					// none of the placement code below applies to them.
					if (ShareMethods.shareMethods.isOnlyCreateIn3D(_prodDto.categoryID))
					{
						copy3DWallDecorAndCeilDecor(_prodDto, _ga3DObj, _furnitureInfo3D);
					}
					else
					{
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 11", false);
						RoomProductDto _dataDto = new RoomProductDto();
						// The clone gets a new GUID. Its mini-model material list is rebuilt from
						// the Clone() of each non-null source entry, so the copy does not share
						// the source's list.
						_dataDto = _prodDto.Clone();
						_dataDto.gUID = Guid.NewGuid().ToString();
						_dataDto.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
						foreach (RoomProductMiniModelChangeMat item in _prodDto.miniModelChangeMat)
						{
							if (item != null)
							{
								_dataDto.miniModelChangeMat.Add(item.Clone());
							}
						}
						_dataDto.zhuZiYaoXianList = new List<YaoXianDto>();
						// Only column lines not flagged deleted are copied. A JSON round trip
						// makes a separate object, then every GUID is renewed and WallGUID and the
						// textures' ParentGUID are pointed at the new owners.
						if (_prodDto.zhuZiYaoXianList != null && _prodDto.zhuZiYaoXianList.Count > 0)
						{
							foreach (YaoXianDto item2 in _prodDto.zhuZiYaoXianList)
							{
								if (item2 != null && item2.DeleteStatus == 0)
								{
									YaoXianDto _tempYaoXian = JsonConvert.DeserializeObject<YaoXianDto>(JsonConvert.SerializeObject(item2));
									_tempYaoXian.GUID = Guid.NewGuid().ToString();
									_tempYaoXian.WallGUID = _dataDto.gUID;
									_tempYaoXian.YaoXianTex.GUID = Guid.NewGuid().ToString();
									_tempYaoXian.YaoXianTex.ParentGUID = _tempYaoXian.GUID;
									_tempYaoXian.WallTex.GUID = Guid.NewGuid().ToString();
									_tempYaoXian.WallTex.ParentGUID = _tempYaoXian.GUID;
									_dataDto.zhuZiYaoXianList.Add(_tempYaoXian);
								}
							}
						}
						// Matches the decrement made when an item of this category is deleted.
						if (_dataDto.categoryID == 22180)
						{
							DrawRoomScript drawRoomScript = DrawRoomScript.drawRoomScript;
							int num = drawRoomScript.CurRoomhasDiTai + 1;
							drawRoomScript.CurRoomhasDiTai = num;
						}
						ShareMethods.shareMethods.addProToUsed(_dataDto.productID);
						// Links to bedding, items standing on it and the item below are cleared,
						// so the copy starts free-standing.
						_dataDto.BeddingGUID = "";
						_dataDto.clearOnProductGUIDList();
						_dataDto.UpProductGUID = "";
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 12", false);
						// realSize is "width_height". For example, "800_400" with a furnitureScale
						// of 2 gives a width of 400 and a height of 200 in plan units.
						string[] furnitureSizeArr = _dataDto.realSize.Split('_');
						float _width = float.Parse(furnitureSizeArr[0]) / ShareMethods.furnitureScale;
						float _height = float.Parse(furnitureSizeArr[1]) / ShareMethods.furnitureScale;
						Vector2 _localPosition = default(Vector2);
						if (_ga2DObj != null || _ga3DObj != null)
						{
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 13", false);
							// Placement is one width to the right. For example, a source at (100,
							// 50) with width 40 gives (140, 50), and copying the same source again
							// gives (180, 50). In 3D the position comes from x and z multiplied by
							// exceptNum.
							if (lastCopyGUID != null && lastCopyGUID == _prodDto.gUID)
							{
								_localPosition = new Vector2(lastCopyV2.x + _width, lastCopyV2.y);
							}
							else if (_ga2DObj != null)
							{
								_localPosition = new Vector2(_ga2DObj.transform.localPosition.x + _width, _ga2DObj.transform.localPosition.y);
							}
							else if (_ga3DObj != null)
							{
								_localPosition = new Vector2(_ga3DObj.transform.localPosition.x * ShareMethods.exceptNum + _width, _ga3DObj.transform.localPosition.z * ShareMethods.exceptNum);
							}
							RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(_dataDto.RoomDtoGuid);
							// When the room test returns true for the proposed point, the point is
							// first stepped back by width and height. Then a ray cast to the left
							// (aim point 10 units left) finds the nearest crossing with a live
							// wall, meaning the largest crossing x smaller than the point's x.
							if (_roomDto != null && ShareMethods.TriangleInPolygonOuter(_roomDto.WallGUIDList, _localPosition))
							{
								ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 14", false);
								_localPosition = new Vector2(_localPosition.x - _width, _localPosition.y - _height);
								Vector2 aimPoint2 = new Vector2(_localPosition.x - 10f, _localPosition.y);
								bool isFirstTime = true;
								float crossPointX = 0f;
								foreach (string item3 in _roomDto.WallGUIDList)
								{
									Vector2 tempCrossPoint2 = Vector2.zero;
									RoomWallDto _tempWallDto2 = ShareMethods.GetWallDataByGUID(item3);
									if (_tempWallDto2 != null && _tempWallDto2.DeleteStatus != 1)
									{
										RoomPointDto _BeginPoint = ShareMethods.GetPointDataByGUID(_tempWallDto2.BeginPointGUID);
										RoomPointDto _EndPoint = ShareMethods.GetPointDataByGUID(_tempWallDto2.EndPointGUID);
										if (_BeginPoint != null && _EndPoint != null)
										{
											Vector2 startPoint2 = new Vector2((float)_BeginPoint.x, (float)_BeginPoint.y);
											Vector2 endPoint2 = new Vector2((float)_EndPoint.x, (float)_EndPoint.y);
											if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(_localPosition, aimPoint2, startPoint2, endPoint2, out tempCrossPoint2) && tempCrossPoint2.x < _localPosition.x)
											{
												if (isFirstTime)
												{
													isFirstTime = false;
													crossPointX = tempCrossPoint2.x;
												}
												else if (crossPointX < tempCrossPoint2.x)
												{
													crossPointX = tempCrossPoint2.x;
												}
											}
										}
									}
								}
								// The copy is set half a width plus 10 to the right of that wall.
								// For example, a wall crossing at x = 30 and width 40 give x = 60.
								// With no crossing, crossPointX stays 0.
								_localPosition = new Vector2(crossPointX + _width / 2f + 10f, _localPosition.y);
								// The same test and correction are then done vertically. The
								// height is added back, a ray is cast upward, and the smallest
								// crossing y above the point is kept.
								if (ShareMethods.TriangleInPolygonOuter(_roomDto.WallGUIDList, _localPosition))
								{
									ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 15", false);
									_localPosition = new Vector2(_localPosition.x, _localPosition.y + _height);
									aimPoint2 = new Vector2(_localPosition.x, _localPosition.y + 10f);
									isFirstTime = true;
									float crossPointY = 0f;
									foreach (string item4 in _roomDto.WallGUIDList)
									{
										Vector2 tempCrossPoint3 = Vector2.zero;
										RoomWallDto _tempWallDto3 = ShareMethods.GetWallDataByGUID(item4);
										if (_tempWallDto3 != null && _tempWallDto3.DeleteStatus != 1)
										{
											RoomPointDto _BeginPoint2 = ShareMethods.GetPointDataByGUID(_tempWallDto3.BeginPointGUID);
											RoomPointDto _EndPoint2 = ShareMethods.GetPointDataByGUID(_tempWallDto3.EndPointGUID);
											if (_BeginPoint2 != null && _EndPoint2 != null)
											{
												Vector2 startPoint3 = new Vector2((float)_BeginPoint2.x, (float)_BeginPoint2.y);
												Vector2 endPoint3 = new Vector2((float)_EndPoint2.x, (float)_EndPoint2.y);
												if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(_localPosition, aimPoint2, startPoint3, endPoint3, out tempCrossPoint3) && tempCrossPoint3.y > _localPosition.y)
												{
													if (isFirstTime)
													{
														isFirstTime = false;
														crossPointY = tempCrossPoint3.y;
													}
													else if (crossPointY > tempCrossPoint3.y)
													{
														crossPointY = tempCrossPoint3.y;
													}
												}
											}
										}
									}
									// For example, a crossing at y = 500 with height 60 gives y =
									// 500 - 30 - 10 = 460.
									_localPosition = new Vector2(_localPosition.x, crossPointY - _height / 2f - 10f);
								}
							}
							// The final position is stored even when it was corrected, so the next
							// copy of this source steps on from where this one landed.
							setLastCopyGUIDAndV2(_prodDto.gUID, new Vector2(_localPosition.x, _localPosition.y));
						}
						GameObject ga3DObj = null;
						GameObject ga2DObj = null;
						FurnitureInfo3D tempFur3d = null;
						if (_ga3DObj != null)
						{
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 16", false);
							// Materials of the source, keyed by name, with the first one kept for
							// each name. These are copied back onto the clone's materials.
							Renderer[] rends = _ga3DObj.GetComponentsInChildren<Renderer>();
							Dictionary<string, Material> oldMats = new Dictionary<string, Material>();
							int i = 0;
							while (i < rends.Length)
							{
								foreach (Material rendMats in rends[i].materials)
								{
									if (!oldMats.ContainsKey(rendMats.name))
									{
										oldMats.Add(rendMats.name, rendMats);
									}
								}
								int num = i + 1;
								i = num;
							}
							ga3DObj = UnityEngine.Object.Instantiate(_ga3DObj) as GameObject;
							Renderer[] array = ga3DObj.GetComponentsInChildren<Renderer>();
							foreach (Renderer newRend in array)
							{
								Material[] materials = newRend.materials;
								// Unity names the instanced materials returned by
								// Renderer.materials with a suffix such as " (Instance)", so names
								// are matched with Contains rather than equality. Only the first
								// matching key is used.
								foreach (Material rends2Mats in materials)
								{
									foreach (string item5 in oldMats.Keys)
									{
										if (rends2Mats.name.Contains(item5))
										{
											rends2Mats.CopyPropertiesFromMaterial(oldMats[item5]);
											break;
										}
									}
								}
							}
							// The "_3D" suffix keeps the name in the "<guid>_..." form that
							// DeleteFurniture splits on.
							ga3DObj.name = _dataDto.gUID + "_3D";
							ga3DObj.transform.parent = _ga3DObj.transform.parent;
							GameObject _tempXNT3DObj = CHouse3D_Drag.getXNT(ga3DObj);
							if (_tempXNT3DObj != null)
							{
								tempFur3d = _tempXNT3DObj.GetComponent<FurnitureInfo3D>();
							}
							else if (ga3DObj.GetComponent<FurnitureInfo3D>() != null)
							{
								tempFur3d = ga3DObj.GetComponent<FurnitureInfo3D>();
							}
							tempFur3d.myType = _furnitureInfo3D.myType;
							// Every info of the copy (its root's and its model's Furniture_XNT
							// part's, which a pick hits once the root's box is off) points at the
							// copy's GUID and holds its product, as the source's infos do: the
							// product is no serialized field, so Instantiate leaves it behind.
							foreach (FurnitureInfo3D info in ga3DObj.GetComponentsInChildren<FurnitureInfo3D>(true))
							{
								info.myProGUID = _dataDto.gUID;
								info.dtoParms = _furnitureInfo3D.dtoParms;
							}
							tempFur3d.myProSort = _furnitureInfo3D.myProSort;
							tempFur3d.dtoParms = _furnitureInfo3D.dtoParms;
							tempFur3d.parentWall = _furnitureInfo3D.parentWall;
							// For beam and column sorts, each child under the first child is
							// switched to the "Transparent/Diffuse" shader.
							if (ga3DObj != null && ga3DObj.transform.childCount > 0 && (tempFur3d.myProSort == ProduceSortList.defaultLiang || tempFur3d.myProSort == ProduceSortList.defaultZhuZi))
							{
								GameObject _child = ga3DObj.transform.GetChild(0).gameObject;
								if (_child.transform.childCount > 0)
								{
									for (int k = 0; k < _child.transform.childCount; k++)
									{
										GameObject _minChild = _child.transform.GetChild(k).gameObject;
										_minChild.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
									}
								}
							}
							// For items that CheckRoomProductIsPinHua accepts, the mesh is rebuilt
							// as a rectangle centred on the origin with half the width and half
							// the height, scaled down by exceptNum. Other items are only moved to
							// the new position, keeping the source's y.
							if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_dataDto))
							{
								float furnitureWidth = float.Parse(_dataDto.realSize.Split('_', StringSplitOptions.None)[0]) / ShareMethods.furnitureScale;
								float furnitureHeignt = float.Parse(_dataDto.realSize.Split('_', StringSplitOptions.None)[1]) / ShareMethods.furnitureScale;
								List<Vector2> _tempPointList = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0f, 0f), furnitureWidth / ShareMethods.exceptNum / 2f, furnitureHeignt / ShareMethods.exceptNum / 2f);
								DownloadAndCreateAssect.downloadAndCreateAssect.RefreshPinHuaMesh(ga3DObj, _tempPointList, _dataDto);
							}
							else if (ga3DObj != null)
							{
								ga3DObj.transform.localPosition = new Vector3(_localPosition.x / ShareMethods.exceptNum, _ga3DObj.transform.localPosition.y, _localPosition.y / ShareMethods.exceptNum);
							}
							// A column gets its TiJiaoXian and DingXian parts rebuilt under its
							// first child. This happens only when the stored ID parses as an
							// integer greater than 0.
							if (tempFur3d.myProSort == ProduceSortList.defaultZhuZi)
							{
								GameObject _zhuZi = ga3DObj.transform.GetChild(0).gameObject;
								int _tijiaoxianID = 0;
								if (int.TryParse(_dataDto.zhuZiTiJiaoXianID, out _tijiaoxianID) && _tijiaoxianID > 0)
								{
									Products _tiJiaoXianProducts = CSencesController.Instance.fnGetProducts(_dataDto.zhuZiTiJiaoXianID);
									CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(_dataDto, _dataDto.gUID + "_TiJiaoXian", _zhuZi, _tiJiaoXianProducts, _dataDto.zhuZiTiJiaoXianHeight);
								}
								int _dingxianID = 0;
								if (int.TryParse(_dataDto.zhuZiDingXianID, out _dingxianID) && _dingxianID > 0)
								{
									Products _dingXianProducts = CSencesController.Instance.fnGetProducts(_dataDto.zhuZiDingXianID);
									CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(_dataDto, _dataDto.gUID + "_DingXian", _zhuZi, _dingXianProducts, _dataDto.zhuZiDingXianHeight);
								}
							}
						}
						if (_ga2DObj != null)
						{
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 17", false);
							// The 2D copy is named by the bare GUID and placed under the same
							// parent. It gets a FurnitureInfo3D if it lacks one, and it mirrors
							// the source's type, sort, parameters and wall.
							ga2DObj = UnityEngine.Object.Instantiate(_ga2DObj) as GameObject;
							ga2DObj.name = _dataDto.gUID;
							ga2DObj.transform.parent = _ga2DObj.transform.parent;
							if (ga2DObj.GetComponent<FurnitureInfo3D>() == null)
							{
								ga2DObj.AddComponent<FurnitureInfo3D>();
							}
							FurnitureInfo3D _tempFurnitureInfo2DWith3D = ga2DObj.GetComponent<FurnitureInfo3D>();
							_tempFurnitureInfo2DWith3D.myType = _furnitureInfo3D.myType;
							_tempFurnitureInfo2DWith3D.myProGUID = _dataDto.gUID;
							_tempFurnitureInfo2DWith3D.myProSort = _furnitureInfo3D.myProSort;
							_tempFurnitureInfo2DWith3D.dtoParms = _furnitureInfo3D.dtoParms;
							_tempFurnitureInfo2DWith3D.parentWall = _furnitureInfo3D.parentWall;
							// Only the rotation about z is kept from the source. x and y rotation
							// are reset to zero.
							ga2DObj.transform.localEulerAngles = new Vector3(0f, 0f, _ga2DObj.transform.localEulerAngles.z);
							if (ga3DObj != null)
							{
								ga3DObj.transform.localPosition = new Vector3(_localPosition.x / ShareMethods.exceptNum, _ga3DObj.transform.localPosition.y, _localPosition.y / ShareMethods.exceptNum);
							}
							// The position is set again here after the 3D object, and the source's
							// z (draw order) is kept. The record's coordinate becomes "x_y", for
							// example "140_50".
							ga2DObj.transform.localPosition = new Vector3(_localPosition.x, _localPosition.y, _ga2DObj.transform.localPosition.z);
							RoomProductDto obj = _dataDto;
							Vector3 localPosition = ga2DObj.transform.localPosition;
							string text = localPosition.x.ToString();
							string text2 = "_";
							localPosition = ga2DObj.transform.localPosition;
							obj.coordinate = text + text2 + localPosition.y;
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 18", false);
							if (ga2DObj.GetComponent<UITexture>() != null && ga2DObj.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
							{
								// 2D draw depth by category: 7390 gets 8, 3180 gets 9, 22160 and
								// 22180 get 10, floor-decor categories get 12 for 3175 and 13
								// otherwise, and everything else gets 11.
								if (_dataDto.categoryID == 7390)
								{
									ga2DObj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 8;
								}
								else if (_dataDto.categoryID == 3180)
								{
									ga2DObj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
								}
								else if (_dataDto.categoryID == 22160 || _dataDto.categoryID == 22180)
								{
									ga2DObj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;
								}
								else if (DrawRoomScript.drawRoomScript.floorShiPinCategorys.Contains(_dataDto.categoryID.ToString()))
								{
									if (_dataDto.categoryID == 3175)
									{
										ga2DObj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
									}
									else
									{
										ga2DObj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
									}
								}
								else
								{
									ga2DObj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
								}
							}
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 19", false);
							ga2DObj.transform.localScale = new Vector3(_ga2DObj.transform.localScale.x, _ga2DObj.transform.localScale.y, _ga2DObj.transform.localScale.z);
							FurnitureSize2D.Instance.SetFurnitureLabel(ga2DObj.transform, true);
							// The copy only enters the info list and the project data here, after
							// both objects are fully set up.
							CHouse3D.FurnitureInfoList.Add(tempFur3d);
							ShareMethods.currentProgramData.RoomProductDtoList.Add(_dataDto);
						}
						else
						{
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 20", false);
							CHouse3D.FurnitureInfoList.Add(tempFur3d);
							ShareMethods.currentProgramData.RoomProductDtoList.Add(_dataDto);
							// A plaster (no 2D object: its record keeps its source's place) is set
							// on its wall by its record, as a dropped one is.
							ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_dataDto.wallGUID);
						}
						// ga2DObj is null here when the source had no 2D object.
						CHouse2D.cHouse2D.SetProductInRoom(ga2DObj);
						// Column lines are created one frame later, after the new column has been
						// set up.
						if (tempFur3d != null && _dataDto != null && tempFur3d.myProSort == ProduceSortList.defaultZhuZi)
						{
							yield return new WaitForEndOfFrame();
							if (_dataDto.zhuZiYaoXianList != null && _dataDto.zhuZiYaoXianList.Count > 0)
							{
								DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(_dataDto);
							}
						}
						// The undo entry matches the view the copy was made in. In 3D the new
						// item's cabinet collisions are checked straight away.
						if (Is3D)
						{
							CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFurniture, null, null, _dataDto, "", null);
							CheckCabinetCollider.checkCurDragCabinetCollider(_dataDto);
						}
						else
						{
							CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, _dataDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
						}
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo end", false);
		}
		// The group-button refresh also runs when _Obj was null.
		ShareMethods.CheckZuHeBtnShowOrHidden();
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo end", false);
		yield return 0;
	}
}
