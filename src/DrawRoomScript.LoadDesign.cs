/*
 * Coroutine that opens a house layout solution, either by parsing the saved JSON in playU3DData or
 * by creating a fresh solution when no JSON is given. The result always ends up in the shared
 * static ShareMethods.currentProgramData, which later steps and other components read. The load
 * path cleans the parsed data, builds the 2D and 3D scene from it, queues product downloads and
 * resumes polling of unfinished cloud renders. The new-solution path may instead seed the house
 * from a downloaded scan or a default room type. Both paths then run a shared tail that updates
 * UI, texture quality and undo state. The method has to be driven by StartCoroutine, because
 * several steps yield on downloads or nested coroutines.
 */
using DG.Tweening;
using LantaviaSDK.CloudRender.Net;
using LantaviaSDK.CloudRender.Net.Dto.Response.Video;
using LantaviaSDK.CommandFramework.Command;
using LantaviaSDK.CommandFramework.Scene;
using LantaviaSDK.CommandFramework.View;
using LantaviaSDK.ImageAndVideoController;
using LantaviaSDK.MyDebug;
using LantaviaSDK.MyEvent;
using LantaviaSDK.U3DMobile;
using ExpandOut.AI;
using ExpandOut.AI.DataTransferObject.Response;
using GaiaDrawingEnginee;
using Ionic.Zip;
using Ionic.Zlib;
using LitJson;
using Luban;
using Newtonsoft.Json;
using OfficeOpenXml;
using RestSharp;
using SimpleJSON;
using SimpleJSON_Child;
using Sirenix.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZXing;

public partial class DrawRoomScript : MonoBehaviour
{
    public IEnumerator CurrentProgramDataJsonToObject(PlayU3DData playU3DData, bool isDeleteLog, bool writeTempJson = true)
	{
		// Reset before either branch, so that a new-solution run ends with 0 here and skips the
		// Go3D call at the end of the method.
		ShareMethods.curIsYeZhuGuide = 0;
		// On mobile devices where curCompanyIsSolriTia() holds, the 3D light package is switched
		// before any loading begins.
		if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL && ShareMethods.shareMethods.curCompanyIsSolriTia())
		{
			CHouse3D.cHouse3D.curSelectRenderLightPackage = RenderLightPackage.SolriTia2;
		}
		mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.StartTime);
		ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  start");
		CUserInterface.fnGetMemoryToIOS();
		ShareMethods.shareMethods.AddLogStrMessage("ReadJson");
		// Each category list is filled only once: only when it exists, is still empty and the
		// dictionary has the matching key. A value such as "a,b" becomes the list ["a","b"]. Later
		// loads leave the lists alone.
		if (CSencesController.Instance != null)
		{
			Dictionary<string, string> categoryDic = CSencesController.Instance.fnGetAllCategorys();
			if (wallCategorys != null && wallCategorys.Count == 0 && categoryDic.ContainsKey("墙壁"))
			{
				string[] wallRange = categoryDic["墙壁"].Split(',');
				wallCategorys = new List<string>(wallRange);
			}
			if (floorShiPinCategorys != null && floorShiPinCategorys.Count == 0 && categoryDic.ContainsKey("饰品"))
			{
				string[] shiPinRange = categoryDic["饰品"].Split(',');
				floorShiPinCategorys = new List<string>(shiPinRange);
			}
			if (aroundTableCategorys != null && aroundTableCategorys.Count == 0 && categoryDic.ContainsKey("环绕桌"))
			{
				string[] aroundTableRange = categoryDic["环绕桌"].Split(',');
				aroundTableCategorys = new List<string>(aroundTableRange);
			}
			if (modelingWallCategorys != null && modelingWallCategorys.Count == 0 && categoryDic.ContainsKey("造型墙"))
			{
				string[] modelingWallRange = categoryDic["造型墙"].Split(',');
				modelingWallCategorys = new List<string>(modelingWallRange);
			}
		}
		if (isDeleteLog)
		{
			ShareMethods.shareMethods.DeleteLogFile();
		}
		// Reset before reading playU3DData. If playU3DData is null, both fac-hard flags stay
		// false.
		DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
		CUserInterface.fnGetTextureQuality();
		isSaveAsFacHard = false;
		isDisplayFacHard = false;
		if (playU3DData != null)
		{
			ShareMethods.shareMethods.SetDiagnosis(playU3DData.isOpenDiagnosis, playU3DData.diagnosisFolderName);
			UserCompanyRange = playU3DData.UserCompanyRange;
			// Both flags are taken from isDisplayFacHard. Other fields of playU3DData are not
			// consulted for them.
			isSaveAsFacHard = playU3DData.isDisplayFacHard;
			isDisplayFacHard = playU3DData.isDisplayFacHard;
		}
		mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckOne);
		// An existing solution is loaded only when JSON text is present. A null playU3DData or an
		// empty string takes the new-solution branch further down.
		if (playU3DData != null && !string.IsNullOrEmpty(playU3DData.houseLayoutSolutionData))
		{
			DownloadManage.downloadManage.addDownloadTimerStr("begin readjson timer = " + ShareMethods.GetCurTime());
			// On desktop and WebGL, the undo stacks are marked as having content and a loading
			// panel covers the UI while parsing runs.
			if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
			{
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
				CHous3D_UndoAndRedo.isRecordHave3D = true;
				ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在加载"));
			}
			// The method waits for the end of the frame and then two seconds more before it
			// touches the JSON.
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(2f);
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  1");
			drawRoomScript.setCur2DDisplayScale(0.75f);
			AccurateDrawCreateGObj.current.isCreateEnterDoor = false;
			// Infinity and NaN are replaced with 0 in the raw text before deserialising. The
			// replacement is textual, so it applies to every occurrence in the string, including
			// inside text values.
			playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("Infinity", "0");
			playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("NaN", "0");
			DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
			isLoadHouseFromData = true;
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson begin");
			ShareMethods.currentProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(playU3DData.houseLayoutSolutionData);
			// The guide flag is moved out of the data into the static curIsYeZhuGuide, and the
			// stored copy is zeroed. The static value then decides between undo marking and
			// refreshImageData here, and whether Go3D runs at the end.
			ShareMethods.curIsYeZhuGuide = ShareMethods.currentProgramData.IsYeZhuGuide;
			ShareMethods.currentProgramData.IsYeZhuGuide = 0;
			// Versions 0 and 1 are normalised so that ProviderVersion, basicsProviderType and
			// ProviderType are all 1. Because of this, accurate drawing is only switched on for
			// data whose ProviderVersion was already above 1 and whose ProviderType is 2.
			if (ShareMethods.currentProgramData.ProviderVersion == 0 || ShareMethods.currentProgramData.ProviderVersion == 1)
			{
				ShareMethods.currentProgramData.ProviderVersion = 1;
				ShareMethods.currentProgramData.basicsProviderType = 1;
				ShareMethods.currentProgramData.ProviderType = 1;
			}
			if (ShareMethods.currentProgramData.ProviderType == 2)
			{
				isAccurateDrawRoom = true;
			}
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  2");
			if (ShareMethods.currentProgramData.CrashGUID != null && ShareMethods.currentProgramData.CrashGUID.Length > 5)
			{
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
			}
			// An empty originalGUID takes the solution's own gUID.
			if (ShareMethods.currentProgramData.originalGUID == null || ShareMethods.currentProgramData.originalGUID == "" || ShareMethods.currentProgramData.originalGUID.Length <= 0)
			{
				ShareMethods.currentProgramData.originalGUID = ShareMethods.currentProgramData.gUID;
			}
			// A house height at or below about 0.001 is treated as missing and replaced with a
			// default of about 2.8.
			if ((double)ShareMethods.currentProgramData.houseHeight <= 0.0010000000474974513)
			{
				ShareMethods.currentProgramData.houseHeight = 2.799999952316284;
			}
			foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
			{
				if (room.RoomHeight <= 0)
				{
					// Rooms without a positive height inherit the house height, converted to an
					// integer with a factor of 1000 and rounded up. For example, a houseHeight of
					// 2.5 gives 2500.
					room.RoomHeight = Mathf.CeilToInt((float)ShareMethods.currentProgramData.houseHeight * 1000f);
				}
			}
			if (ShareMethods.curIsYeZhuGuide == 1)
			{
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
				CHous3D_UndoAndRedo.isRecordHave3D = true;
			}
			else
			{
				refreshImageData();
			}
			// SaveStatus 1 triggers a full GUID change and is then cleared. Otherwise, a partial
			// GUID change happens only when the scene controller reports that this gUID needs
			// fixing.
			if (ShareMethods.currentProgramData.SaveStatus == 1)
			{
				ChangeCurDataGUID(ShareMethods.currentProgramData, isFixHouseJsonAll: true);
				ShareMethods.currentProgramData.SaveStatus = 0;
			}
			else if (CSencesController.Instance.fnCheckHouseNeedFixGUID(ShareMethods.currentProgramData.gUID))
			{
				ChangeCurDataGUID(ShareMethods.currentProgramData, isFixHouseJsonAll: false);
			}
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  3");
			// For live rooms whose light flag is still false, the flag is derived from the data:
			// it becomes true when addLightList has at least one entry. Rooms already flagged true
			// are not touched.
			foreach (RoomDto room2 in ShareMethods.currentProgramData.RoomList)
			{
				if (room2 != null && room2.DeleteStatus != 1 && !room2.isOpenedSetLight)
				{
					if (room2.addLightList != null && room2.addLightList.Count > 0)
					{
						room2.isOpenedSetLight = true;
					}
					else
					{
						room2.isOpenedSetLight = false;
					}
				}
			}
			// Default-light bookkeeping is cleared on every load.
			ShareMethods.currentProgramData.addedDefLightProGUID.Clear();
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  4");
			// The drawing engine is woken with the stored Gaia data only when that string is
			// present. The engine is queried later for its room count.
			if (ShareMethods.currentProgramData.GaiaHouseSolutionDataString != null)
			{
				AccurateDrawCreateGObj.current.weakupDrawingEnginee(ShareMethods.currentProgramData.GaiaHouseSolutionDataString);
			}
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  5");
			yield return 0;
			// The solution id always comes from playU3DData, whatever id the JSON held.
			ShareMethods.currentProgramData.id = playU3DData.houseLayoutSolutionID;
			if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
			{
				// The list is walked from the end so that RemoveAt does not shift entries that
				// have not yet been visited. Null entries are dropped. Entries with no model,
				// makeup or size strings are also removed from the list.
				for (int i = ShareMethods.currentProgramData.RoomProductDtoList.Count - 1; i >= 0; i--)
				{
					RoomProductDto roomProductDto = ShareMethods.currentProgramData.RoomProductDtoList[i];
					if (roomProductDto == null)
					{
						ShareMethods.currentProgramData.RoomProductDtoList.RemoveAt(i);
						continue;
					}
					if ((roomProductDto.ModelID == null || roomProductDto.ModelID == "") && (roomProductDto.MakeupID == null || roomProductDto.MakeupID == "") && (roomProductDto.realSize == null || roomProductDto.realSize == "") && (roomProductDto.originalSize == null || roomProductDto.originalSize == ""))
					{
						ShareMethods.currentProgramData.RoomProductDtoList.Remove(roomProductDto);
					}
					roomProductDto.setOldOnProductsGUIDToList();
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  6");
			// Screenshots that lack a small image URL are collected as single-quoted GUIDs and
			// joined with commas, for example 'g1','g2'. These are looked up in one call, and any
			// GUID found in the result gets its SmallImageUrl filled in. The render-list button is
			// shown only when the solution has screenshots.
			if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
			{
				CSencesController.Instance.fnSetRenderListButtonStatusToiOS("display");
				List<string> noSmallImageGUIDs = new List<string>();
				foreach (D3ProductScreenshotRelationshipDto solutionTexture in ShareMethods.currentProgramData.solutionTextures)
				{
					if (solutionTexture == null)
					{
                        continue;
                    }
					if (solutionTexture.SmallImageUrl == null || solutionTexture.SmallImageUrl.Length <= 0)
					{
						string quotedGUID = "'" + solutionTexture.gUID + "'";
						noSmallImageGUIDs.Add(quotedGUID);
					}
				}
				if (noSmallImageGUIDs.Count > 0)
				{
					string enterStr = string.Join(",", noSmallImageGUIDs.ToArray());
					Dictionary<string, string> smallImageDic = CSencesController.Instance.fnGetNoSmallImgHouseImageByGUIDs(enterStr);
					foreach (D3ProductScreenshotRelationshipDto solutionTexture2 in ShareMethods.currentProgramData.solutionTextures)
					{
						if (solutionTexture2 == null)
						{
							continue;
						}
						if (solutionTexture2.SmallImageUrl == null || solutionTexture2.SmallImageUrl.Length <= 0)
						{
							if (smallImageDic.ContainsKey(solutionTexture2.gUID))
							{
								solutionTexture2.SmallImageUrl = smallImageDic[solutionTexture2.gUID];
							}
						}
					}
				}
			}
			else
			{
				CSencesController.Instance.fnSetRenderListButtonStatusToiOS("hide");
			}
			mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckTwo);
			// A render counts as unfinished when its CloudRenderID is at least 0 and its progress
			// is below 100.
			List<D3ProductScreenshotRelationshipDto> unfinishedTextures = new List<D3ProductScreenshotRelationshipDto>();
			// Runs even when the texture list is empty; a null solutionTextures is treated as empty.
			foreach (D3ProductScreenshotRelationshipDto solutionTexture3 in ShareMethods.currentProgramData.solutionTextures ?? Enumerable.Empty<D3ProductScreenshotRelationshipDto>())
			{
				if (solutionTexture3 != null && solutionTexture3.CloudRenderID >= 0 && solutionTexture3.CloudRenderProgress < 100f)
				{
					unfinishedTextures.Add(solutionTexture3);
				}
			}
			if (unfinishedTextures.Count > 0)
			{
				foreach (D3ProductScreenshotRelationshipDto unfinishedTexture in unfinishedTextures)
				{
					// A type 6 entry that has neither an image nor a download URL is registered as
					// an in-progress CAD export. The registration uses its id parsed as an int; an
					// id that does not parse, or parses to 0, is skipped.
					if (unfinishedTexture.Type == 6 && string.IsNullOrEmpty(unfinishedTexture.SmallImageUrl) && string.IsNullOrEmpty(unfinishedTexture.downLoadAllUrl))
					{
						int exportID = 0;
						int.TryParse(unfinishedTexture.id, out exportID);
						if (exportID != 0)
						{
							CreateCADdata.createCADdata.CadExportingIDs.Add(exportID);
						}
					}
					// Entries with CloudRenderID 0 are kept for the CAD check above but are never
					// polled. Polling also needs the render controller to exist.
					if (unfinishedTexture.CloudRenderID == 0 || !(unfinishedTexture.CloudRenderProgress < 100f) || !(RenderImageAndVideoController.renderImageAndVideoController != null))
					{
						continue;
					}
					// The task id is added to both the render controller's and the photo panel's
					// task lists. The id-to-GUID map gets an entry only if that id is not already
					// a key. Polling then starts from the stored progress.
					RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs.Add(unfinishedTexture.CloudRenderID);
					ClickPhotoPanel.Instance.renderTaskIDs.Add(unfinishedTexture.CloudRenderID);
					if (RenderImageAndVideoController.renderImageAndVideoController.renderIDAndGUIDDic != null && !RenderImageAndVideoController.renderImageAndVideoController.renderIDAndGUIDDic.ContainsKey(unfinishedTexture.CloudRenderID))
					{
						RenderImageAndVideoController.renderImageAndVideoController.renderIDAndGUIDDic.Add(unfinishedTexture.CloudRenderID, unfinishedTexture.gUID);
					}
					RenderImageAndVideoController.renderImageAndVideoController.tempGUID = unfinishedTexture.gUID;
					RenderImageAndVideoController.renderImageAndVideoController.starGetRenderingStatus(unfinishedTexture.CloudRenderID, unfinishedTexture.CloudRenderProgress);
				}
			}
			// The DXF JSON is always cleared. When a DXF URL exists, the loader coroutine finishes
			// before the buttons on the bottom-right panel are refreshed.
			ShareMethods.currentProgramData.dxfDataJsonString = "";
			if (!string.IsNullOrEmpty(ShareMethods.currentProgramData.dxfFileURL))
			{
				yield return drawRoomScript.LoadDXF(null, ShareMethods.currentProgramData.dxfFileURL, true);
                UIBaseManger.GetWindow<RightBottomPanel>().SetButton();
            }
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  7");
			// For every live wall, both meshes are marked for creation, and null or deleted doors,
			// windows and holes are pruned back to front. The continue below only ends the current
			// wall's iteration when it has no holes.
			foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
			{
				if (wall.IsNullOrDeleted())
				{
					continue;
				}
				wall.CreateStatus_MeshA = 1;
				wall.CreateStatus_MeshB = 1;
				if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
				{
					for (int doorIndex = wall.WallDoorList.Count - 1; doorIndex >= 0; doorIndex--)
					{
						RoomWallDoorDto roomWallDoorDto = wall.WallDoorList[doorIndex];
						if (roomWallDoorDto == null || roomWallDoorDto.DeleteStatus == 1)
						{
							wall.WallDoorList.RemoveAt(doorIndex);
						}
					}
				}
				if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
				{
					for (int windowIndex = wall.WallWindowList.Count - 1; windowIndex >= 0; windowIndex--)
					{
						RoomWallWindowDto roomWallWindowDto = wall.WallWindowList[windowIndex];
						if (roomWallWindowDto == null || roomWallWindowDto.DeleteStatus == 1)
						{
							wall.WallWindowList.RemoveAt(windowIndex);
						}
					}
				}
				if (wall.WallHoleList == null || wall.WallHoleList.Count <= 0)
				{
					continue;
				}
				for (int holeIndex = wall.WallHoleList.Count - 1; holeIndex >= 0; holeIndex--)
				{
					RoomWallHoleDto roomWallHoleDto = wall.WallHoleList[holeIndex];
					if (roomWallHoleDto == null || roomWallHoleDto.DeleteStatus == 1)
					{
						wall.WallHoleList.RemoveAt(holeIndex);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  8");
			foreach (RoomDto room3 in ShareMethods.currentProgramData.RoomList)
			{
				// Baseboard entries are removed when they are null, deleted, or carry a RoomGUID
				// that differs from the room holding them.
				if (room3 != null && room3.DeleteStatus != 1 && room3.BoDaXianList != null && room3.BoDaXianList.Count > 0)
				{
					for (int lineIndex = room3.BoDaXianList.Count - 1; lineIndex >= 0; lineIndex--)
					{
						BoDaXianDto boDaXianDto = room3.BoDaXianList[lineIndex];
						if (boDaXianDto == null || boDaXianDto.DeleteStatus == 1 || boDaXianDto.RoomGUID != room3.gUID)
						{
							room3.BoDaXianList.RemoveAt(lineIndex);
						}
					}
				}
			}
			// The product id list is built and awaited before the layout data is written out.
			yield return addHouseLayoutProductIDToList();
			ShareMethods.shareMethods.writeCurHouseLayoutData();
			// The trace image is loaded from downLoadUrlV2 when that is set. downLoadUrl is used
			// only as a fallback, and facsimileState is set in either case.
			if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2 != null && ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2.Length > 0)
			{
				facsimileState = true;
				yield return facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2);
			}
			else if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl != null && ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl.Length > 0)
			{
				facsimileState = true;
				yield return facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl);
			}
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  9");
			for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
			{
				RoomWallDto roomWallDto = ShareMethods.currentProgramData.WallList[i];
				if (roomWallDto == null || roomWallDto.DeleteStatus == 1)
				{
					continue;
				}
				// A wall whose start or end point cannot be resolved is marked deleted here rather
				// than removed, so later steps that skip deleted walls ignore it.
				ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out var pointA, out var pointB);
				if (pointA == null || pointB == null)
				{
					roomWallDto.DeleteStatus = 1;
					continue;
				}
				// Each wall custom image whose State is not 1 is copied into the house-wide
				// HouseUsedCustomImage list. The wall's own list is then cleared, so after loading
				// these images exist only in the house-wide list.
				foreach (RoomWallUserCustomImage wallCustomImage in roomWallDto.WallCustomImageList)
				{
					if (wallCustomImage != null && wallCustomImage.State != 1)
					{
						HouseUsedCustomImage houseUsedCustomImage = new HouseUsedCustomImage();
						houseUsedCustomImage.BelongCategory = "wall";
						if (wallCustomImage.ShowType == CustomImageType.JuZhong)
						{
							ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out var pointA2, out var pointB2);
							RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(pointA2.RoomDtoGuid);
							// For centred images, the coordinate is "x_height_y": the wall
							// midpoint divided by exceptNum, with half the room height between. If
							// exceptNum were 1000, points (0,0) and (4000,0) with a room height of
							// 2800 would give "2_1400_0".
							double centerX = (pointA2.x + pointB2.x) / 2.0 / (double)ShareMethods.exceptNum;
							double centerHeight = (double)ShareMethods.returnRoomHeight(roomDtoDataByGUID) / 2.0;
							double centerY = (pointA2.y + pointB2.y) / 2.0 / (double)ShareMethods.exceptNum;
							houseUsedCustomImage.coordinate = centerX.ToString() + "_" + centerHeight + "_" + centerY;
						}
						houseUsedCustomImage.id = wallCustomImage.id;
						houseUsedCustomImage.gUID = wallCustomImage.gUID;
						houseUsedCustomImage.ImageGUID = wallCustomImage.ImageGUID;
						houseUsedCustomImage.WallGUID = wallCustomImage.WallGUID;
						houseUsedCustomImage.WallMeshName = wallCustomImage.WallMeshName;
						houseUsedCustomImage.Width = wallCustomImage.Width;
						houseUsedCustomImage.Height = wallCustomImage.Height;
						houseUsedCustomImage.ShowType = wallCustomImage.ShowType;
						houseUsedCustomImage.State = wallCustomImage.State;
						ShareMethods.currentProgramData.HouseUsedCustomImage.Add(houseUsedCustomImage);
					}
				}
				roomWallDto.WallCustomImageList.Clear();
			}
			if (ShareMethods.currentProgramData.HouseUsedCustomImage.Count > 0)
			{
				// Requested only when custom images are in use: page 1, up to 100 uploads of the
				// current customer. The callback runs later and is not awaited. Exceptions from
				// inserting the results are swallowed.
				PCController.pcController.getCustomerUploadImages(ZFTools.GetCustomerID(), 1, 100, delegate(bool isSuccess, GetCustomerUploadData data)
				{
					if (isSuccess)
					{
                        if (data.ActionResult.Result == "Success")
                        {
                            try
                            {
                                CSencesController.Instance.insertCustomerUploadImage(data.UserImages);
                            }
                            catch (Exception)
                            {
                            }
                        }
					}
				});
			}
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  10");
			// The house centre is set and the 3D camera is aimed at the point list before any
			// geometry is built.
			ShareMethods.Goto3DSetHouseCenterPoint();
			cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
			ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  11");
			// Version 1 data is built through the room-by-DTO path plus separate 2D points and
			// walls. Every other version goes through the accurate-draw renderer.
			if (ShareMethods.currentProgramData.ProviderVersion == 1)
			{
				DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
				Create2DRoomGObjScript.create2DAllPointAndWall();
			}
			else
			{
				AccurateDrawCreateGObj.current.RenderAllRoom();
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson floor");
			// The 2D floor textures finish loading before doors, windows and holes are created on
			// top of them.
			yield return SetAll2DFloorTexture();
			CHouse3D_DragObject.isSolution = true;
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson doorwin");
			Create2DRoomGObjScript.create2DAllDoorWinHole();
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson setGroupLevel2D");
			GroupController.Instance.setGroupLevel2D();
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson pro");
			if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
			{
				// productIDs is a distinct list of product ids from live products, used for one
				// batched catalogue lookup.
				List<string> productIDs = new List<string>();
				foreach (RoomProductDto roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
				{
					if (!roomProduct.IsNullOrDeleted() && !string.IsNullOrEmpty(roomProduct.productID) && !productIDs.Contains(roomProduct.productID))
					{
						productIDs.Add(roomProduct.productID);
					}
				}
				// TotalProduct is rebuilt from scratch for this load. It holds product GUIDs,
				// leaving out categories that are created only in 3D.
				DownloadManage.downloadManage.TotalProduct.Clear();
				List<string> totalProductGUIDs = new List<string>();
				foreach (RoomProductDto roomProduct2 in ShareMethods.currentProgramData.RoomProductDtoList)
				{
					if (!roomProduct2.IsNullOrDeleted())
					{
						// On mobile, opening from the solution library for a non-SolriTia company
						// drops the saved on-product links.
						if (ShareMethods.isOpenSolutionLibrary && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL && !ShareMethods.shareMethods.curCompanyIsSolriTia())
						{
							roomProduct2.clearOnProductGUIDList();
						}
						if (!ShareMethods.shareMethods.isOnlyCreateIn3D(roomProduct2.categoryID) && !string.IsNullOrEmpty(roomProduct2.productID) && !totalProductGUIDs.Contains(roomProduct2.productID))
						{
							totalProductGUIDs.Add(roomProduct2.gUID);
						}
					}
				}
				DownloadManage.downloadManage.TotalProduct = totalProductGUIDs;
				Dictionary<string, Products> productDtosByIds = CSencesController.Instance.fnGetProductsByIDs(productIDs);
				foreach (RoomProductDto roomProduct3 in ShareMethods.currentProgramData.RoomProductDtoList)
				{
					if (roomProduct3.IsNullOrDeleted())
					{
						continue;
					}
					if (roomProduct3.wallGUID != null && roomProduct3.wallGUID.Length > 5)
					{
						// A wallGUID naming a floor or ceiling surface is cleared, so such
						// products are not attached to a wall.
						if (roomProduct3.wallGUID.Contains("Floor") || roomProduct3.wallGUID.Contains("Ceil"))
						{
							roomProduct3.wallGUID = "";
						}
					}
					Products productDto = ProductsDicExtensions.GetProductDto(productDtosByIds, roomProduct3.productID);
					// Products missing from the catalogue result get no loading box, no button
					// image and no room assignment. my2DProductAmount counts only the 2D loading
					// boxes that are actually created.
					if (productDto != null)
					{
						roomProduct3.isMiniVersion = productDto.isMiniVersion;
						DownloadManage.downloadManage.downloadButtonImageUrl(productDto.ButtonImageUrl, productDto);
						if (!ShareMethods.shareMethods.isOnlyCreateIn3D(roomProduct3.categoryID))
						{
							ShareMethods.my2DProductAmount++;
							DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(roomProduct3, productDto, false);
						}
						if (roomProduct3.RoomDtoGuid != null && roomProduct3.RoomDtoGuid != "")
						{
							RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(roomProduct3.RoomDtoGuid);
							if (roomDtoDataByGUID != null)
							{
								CHouse2D.cHouse2D.SetProductInRoomByGUID(roomProduct3.gUID, roomDtoDataByGUID.gUID);
							}
						}
					}
				}
				// beginLoad is set in both branches, so product loading proceeds even when the
				// solution has no products.
				beginLoad = true;
			}
			else
			{
				beginLoad = true;
			}
			mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckThree);
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
			ShareMethods.showOrHidden2DRoomPoint(isShow: false);
			load2DOrGo3DScene = true;
			// An accurate-draw solution whose engine reports no rooms is treated as empty: it gets
			// an entrance door, and isFirstPreservation is set to 1.
			List<GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
			if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.ProviderType == 2 && rooms.Count == 0)
			{
				AccurateDrawRoom.current.createEntranceDoor();
				drawRoomScript.isFirstPreservation = 1;
			}
			// ClientGUID and name from playU3DData override the stored values, but only when they
			// are non-empty.
			if (playU3DData != null)
			{
				if (!string.IsNullOrEmpty(playU3DData.ClientGUID))
				{
					ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID;
				}
				if (!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
				{
					ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
				}
			}
			// On iPad, the house root is shifted by 0.01 on x and y. The new-solution branch does
			// the same.
			if (ShareMethods.curDeviceType == MyDeviceType.iPad)
			{
				houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x + 0.01f, houseParent.transform.localPosition.y + 0.01f, houseParent.transform.localPosition.z);
			}
			// If the area lookup throws, the exception is swallowed and houseSolutionArea keeps
			// the value it had from the JSON.
			try
			{
				string gUID = ShareMethods.currentProgramData.gUID;
				ShareMethods.currentProgramData.houseSolutionArea = CSencesController.Instance.fnGetHouseSolution(gUID);
			}
			catch (Exception)
			{
			}
			mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.EndTime);
		}
		else
		{
			// A new solution reuses the id and gUID of the solution already in memory when that
			// one has a gUID. A random GUID and id 0 are used otherwise. A non-zero
			// houseLayoutSolutionID from playU3DData always wins for the id.
			string newGUID = Guid.NewGuid().ToString();
			int solutionID = 0;
			if (ShareMethods.currentProgramData != null && !string.IsNullOrEmpty(ShareMethods.currentProgramData.gUID))
			{
				solutionID = ShareMethods.currentProgramData.id;
				newGUID = ShareMethods.currentProgramData.gUID;
			}
			if (playU3DData != null && playU3DData.houseLayoutSolutionID != 0)
			{
				solutionID = playU3DData.houseLayoutSolutionID;
			}
			ShareMethods.currentProgramData = HouseLayoutSolutionDto.createHouseLayoutSolution(solutionID, newGUID);
			if (playU3DData != null)
			{
				// All three provider fields take playU3DData.ProviderVersion. A value of 2 then
				// leads to an entrance door being created straight away.
				ShareMethods.currentProgramData.ProviderType = playU3DData.ProviderVersion;
				ShareMethods.currentProgramData.basicsProviderType = playU3DData.ProviderVersion;
				ShareMethods.currentProgramData.ProviderVersion = playU3DData.ProviderVersion;
			}
			ShareMethods.currentProgramData.HouseOwnerRequestID = HouseOwnerRequestID;
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson new room end");
			if (ShareMethods.currentProgramData.ProviderType == 2)
			{
				AccurateDrawRoom.current.createEntranceDoor();
			}
			mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckTwo);
			yield return 0;
			if (playU3DData != null)
			{
				if (!string.IsNullOrEmpty(playU3DData.ClientGUID))
				{
					ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID;
				}
				if (!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
				{
					ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
				}
				if (!string.IsNullOrEmpty(playU3DData.DesignInfoDataJson))
				{
					// Design info decides how the empty house is seeded. A scan URL takes
					// priority, then a mobile room type of 0 or more, and otherwise desktop
					// platforms switch into wall drawing mode.
					DesignHouseLayoutInfoData designHouseLayoutInfoData = JsonConvert.DeserializeObject<DesignHouseLayoutInfoData>(playU3DData.DesignInfoDataJson);
					if (!string.IsNullOrEmpty(designHouseLayoutInfoData.ScanningJsonUrl))
					{
						CUserInterface.fnSetLoading("1");
						HouseSolutionArea houseSolutionArea = new HouseSolutionArea();
						houseSolutionArea.SolutionGUID = ShareMethods.currentProgramData.gUID;
						if (!string.IsNullOrEmpty(designHouseLayoutInfoData.Location))
						{
							// The location is split on '-' into province, city and county, with
							// missing parts left empty. For example, "A-B" gives province A, city
							// B and county "". Community name is set only when a location is
							// present.
							string[] locationParts = designHouseLayoutInfoData.Location.Split('-');
							houseSolutionArea.Province = locationParts[0];
							houseSolutionArea.City = ((locationParts.Length <= 1) ? "" : locationParts[1]);
							houseSolutionArea.County = ((locationParts.Length <= 2) ? "" : locationParts[2]);
							houseSolutionArea.CommunityName = designHouseLayoutInfoData.CommunityName;
						}
						ShareMethods.currentProgramData.houseSolutionArea = houseSolutionArea;
						ShareMethods.currentProgramData.ScanningJsonUrl = designHouseLayoutInfoData.ScanningJsonUrl;
						ShareMethods.currentProgramData.ScanningID = designHouseLayoutInfoData.ScanningID;
						ShareMethods.currentProgramData.mobileSelectDrawType = designHouseLayoutInfoData.mobileSelectDrawType;
						// The scan JSON is downloaded and awaited. On success the house is built
						// from it. On failure the error is shown as a toast and the loading
						// indicator is turned off.
						WWW www = new WWW(designHouseLayoutInfoData.ScanningJsonUrl);
						yield return www;
						if (www.isDone && string.IsNullOrEmpty(www.error))
						{
							createHouselayoutSolutionByScanningSolutionJson(www.text);
						}
						else
						{
							CSencesController.Instance.fnNewAlertCommonToast3DToIOS(www.error, 0);
							CUserInterface.fnSetLoading("0");
						}
					}
					else if (designHouseLayoutInfoData.mobileSelectDrawType >= 0)
					{
						drawRoomScript.MobileCreateDefaultRoomByRoomType((CreateRoomType)designHouseLayoutInfoData.mobileSelectDrawType);
					}
					else if (ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
					{
						CUserInterface.userInterface.fnCommonFromIOS("DrawRoom");
						UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
					}
				}
			}
			if (ShareMethods.curDeviceType == MyDeviceType.iPad)
			{
				houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x + 0.01f, houseParent.transform.localPosition.y + 0.01f, houseParent.transform.localPosition.z);
			}
			mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CheckThree);
			CUserInterface.fnSetLoading("0");
			// Auto-save is switched on only here, for new solutions.
			AutoSave.beginAutoSaveTime = true;
			mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.EndTime);
			mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CallerEndTime);
		}
		// A separate copy of the screenshot list is taken as the starting state. A null list gives
		// an empty copy.
		origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures ?? Enumerable.Empty<D3ProductScreenshotRelationshipDto>());
		CHouse3D_DragObject.isSolution = false;
		ShareMethods.CheckZuHeBtnShowOrHidden();
		CSencesController.Instance.fnCurrentHouseLayoutGUID(ShareMethods.currentProgramData.gUID);
		CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);
		ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
		ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
		setDrawWallHelpMessage();
		// On iPad, the mipmap limit follows the chosen texture quality. Values other than "High"
		// and "Low" leave it unchanged.
		if (ShareMethods.curDeviceType == MyDeviceType.iPad)
		{
			if (ShareMethods.shareMethods.curTextureQuality == "High")
			{
				QualitySettings.globalTextureMipmapLimit = PlatformDefaultValue.highTextureQuality;
			}
			else if (ShareMethods.shareMethods.curTextureQuality == "Low")
			{
				QualitySettings.globalTextureMipmapLimit = PlatformDefaultValue.lowTextureQuality;
			}
		}
		// The current layout JSON is written out and awaited unless the caller passes false.
		if (writeTempJson)
		{
			yield return ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr();
		}
		// A restored solution is marked as having 2D undo history.
		if (playU3DData != null && playU3DData.IsRestore)
		{
			CHouse2D_UndoAndRedo.isRecordHave2D = true;
		}
		// Guide mode, captured from the data during loading, goes straight to 3D without
		// recreating the 2D real layout.
		if (ShareMethods.curIsYeZhuGuide == 1)
		{
			Go3D(isCreate2DReallayout: false);
		}
		// Room types are fetched again when the list is empty, or when its range type differs from
		// the current one.
		if (RoomStyleAndType.Instance != null && RoomStyleAndType.Instance.RoomTypeList != null && RoomStyleAndType.Instance.RoomTypeList.Count > 0)
		{
			if (PCController.CurrentRangeType != RoomStyleAndType.Instance.RoomTypeList[0].SolutionRangeType)
			{
				RoomStyleAndType.Instance.GetRoomType();
			}
		}
		else if (RoomStyleAndType.Instance != null && (RoomStyleAndType.Instance.RoomTypeList == null || RoomStyleAndType.Instance.RoomTypeList.Count == 0))
		{
			RoomStyleAndType.Instance.GetRoomType();
		}
		// The camera scale panel is initialised last, using the current scale and the platform's
		// min and max bounds.
		UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(curScaleSize, PlatformDefaultValue.minScaleSize, PlatformDefaultValue.maxScaleSize);
	}
}
