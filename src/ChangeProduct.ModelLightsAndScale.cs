/*
 * Applies edits the user makes to a placed product: swapping its model or makeup, setting its
 * price entry, tuning ceiling lights, and resizing or lifting products and groups from either the
 * 3D scene or the 2D plan. Most methods resolve the chosen scene object through
 * CHouse3D_Drag.getXNT and read its FurnitureInfo3D. They then change the scene objects and the
 * matching RoomProductDto together, so the stored data and what is shown stay in step. Sizes live
 * in the DTO as "length_width_height" strings, and each axis scale is the requested size divided
 * by the matching originalSize entry. The 3D and 2D resize paths mirror each other: each updates
 * its own view and then the other one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ChangeProduct : MonoBehaviour {

		/// <summary>
		/// Coroutine with two outcomes. If ModelID differs from the DTO's current ModelID, the
		/// scene object is destroyed and a fresh model download is queued. Otherwise, if MakeUpID
		/// is a nonzero number, only the texture is swapped. The price step runs only when the
		/// chosen object resolves to an object carrying FurnitureInfo3D; otherwise the method only
		/// writes its start and end log lines.
		/// </summary>
		public IEnumerator ChangeProductModelAndMakeUp(string ModelID, string MakeUpID, int priceID, GameObject currentChooseProduct) {
		ShareMethods.shareMethods.beginBatchChangeTexture = true;
		CUserInterface.fnSetLoading("1");
		ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp start ModelID=" + ModelID);
				GameObject xntObj = CHouse3D_Drag.getXNT (currentChooseProduct);
				if (xntObj != null && xntObj.GetComponent<FurnitureInfo3D>() != null) {
						FurnitureInfo3D furnitureInfo = xntObj.GetComponent<FurnitureInfo3D>();
						RoomProductDto roomProduct = furnitureInfo.GetMyProductDto ();
						// An unchanged ModelID falls through to the makeup branch, so passing the
						// current model with a new makeup replaces only the texture.
						if (roomProduct != null && ModelID != roomProduct.ModelID) {
							ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 1");
							if (priceID != 0) {
								// The price is applied here, before Destroy, and priceID is then
								// zeroed so the price step after the branches is skipped. When
								// execution resumes after the yield, the object has been destroyed
								// and could no longer be matched by name.
								ChangeCurProPriceID (priceID, currentChooseProduct); 
								priceID = 0;
							}
							Destroy (currentChooseProduct); 
								//先删除3D場景中的家具，   再重新下载模型，给家具赋值，并加载                                                                                                                  
								ProductModels productModel = CSencesController.Instance.fnGetProductModels (ModelID);
								FurnitureData furData = new FurnitureData ();
								// The coordinate is stored as "x_y", and each part is divided by
								// ShareMethods.exceptNum to get scene units. This is the inverse
								// of what ChangCeilingLightFineTuning writes back.
								string[] coordinates = roomProduct.coordinate.Split ('_');
								furData.furLocation = new Vector2 (DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (coordinates [0]) / ShareMethods.exceptNum, 
								DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (coordinates [1]) / ShareMethods.exceptNum);
								furData.GUID = roomProduct.gUID;
								// The DTO takes the new model and makeup ids before the download
								// is queued, so it already holds them while the request is
								// pending.
								roomProduct.ModelID = ModelID; 
								roomProduct.MakeupID = MakeUpID; 
								ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 1 1");
								// A clone of FurnitureInfo3D is handed to the download callback,
								// because the component belongs to the object being replaced.
								DownloadManage.downloadManage.downloadModelAssetCallBackTo (productModel, CHouse3D.cHouse3D.DownLoadModelCallBackTo, furData, furnitureInfo.Clone ()); 

								yield return 0;
						} else if (roomProduct != null && !string.IsNullOrEmpty (MakeUpID) && int.Parse (MakeUpID) != 0) {
							ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 2");
								roomProduct.MakeupID = MakeUpID; 
								ProductModelTextures productTextures = CSencesController.Instance.fnGetProductModelTextures (MakeUpID); 
								if (currentChooseProduct != null) {
										// The product parameters are fetched by productID only
										// when the component does not already hold them.
										if (furnitureInfo.dtoParms == null)
												furnitureInfo.dtoParms = CSencesController.Instance.fnGetProducts (roomProduct.productID, null, null); 
										if (furnitureInfo.dtoParms != null && furnitureInfo.dtoParms.ModelList != null) {
												// Only the entry whose ID equals the DTO's current
												// ModelID is changed: its makeup list is reduced to
												// the single new texture entry, and the loop stops
												// at the first match.
												foreach (ProductModels fClModel in furnitureInfo.dtoParms.ModelList) {
														if (fClModel != null && fClModel.ID == roomProduct.ModelID) {
																fClModel.ModelMakeUPList.Clear(); 
																fClModel.ModelMakeUPList.Add (productTextures); 
																break;
														}
												}
											ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 2 2");
											// The texture download runs as its own coroutine and
											// this method does not wait for it, so the end log can
											// appear before the texture is applied.
											StartCoroutine (CHouse3D.cHouse3D.DownLoadTexture (currentChooseProduct, productTextures, furnitureInfo.dtoParms)); 
										}  
								} 
				} 
				//改变产品的单价 
				if (priceID != 0) {
					// Reached with a nonzero priceID only when the model was not replaced, either
					// after a makeup change or when neither branch ran.
					ChangeCurProPriceID (priceID, currentChooseProduct); 
				}
				} 
		ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp end");
	} 
 
    //改变产品的单价 
	private void ChangeCurProPriceID(int priceID, GameObject currentChooseProduct) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCurProPriceID start");
           // The DTO is matched when the chosen object's name contains its gUID, and the first
           // such DTO wins. A null object matches nothing, so the list is left untouched.
           foreach (RoomProductDto _furDto in ShareMethods.currentProgramData.RoomProductDtoList) {
               if (currentChooseProduct != null && currentChooseProduct.name.Contains(_furDto.gUID)) {
                   _furDto.productPriceID = priceID.ToString();
                   _furDto.price = CSencesController.Instance.GetProductPriceByPriceID(priceID);
                   break;
               }
           }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCurProPriceID end");
	}



				public void ChangeShadowLightRange(float range, GameObject currentChooseProduct){ 
				}
				public void ChangeShadowLightBright(float bright, GameObject currentChooseProduct){ 
				}
				public void ChangeShadowLightType(string changeType, GameObject currentChooseProduct){ 
				}

				/// <summary>
				/// 改变顶灯灯光照射范围
				/// </summary>
				/// <param name="range">Range.</param>
				public void ChangeCeilingLightRange(float range,  GameObject currentChooseProduct){ 
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightRange start range=" + range.ToString());
						// The light's range is ten times the given value, while the DTO keeps the
						// value unscaled. For example, range 0.6 gives light.range 6 and
						// lightRange 0.6. ChangeCeilingLightType stores range / 10 on the same
						// scale.
						GameObject xntObj = CHouse3D_Drag.getXNT (currentChooseProduct); 
						FurnitureInfo3D _furnitureInfo = xntObj.GetComponent<FurnitureInfo3D> (); 
						UnityEngine.Light _curLight = xntObj.GetComponent <UnityEngine.Light>(); 
						if (_curLight != null)
								_curLight.range = range * 10f; 
						_furnitureInfo.GetMyProductDto ().lightRange = range;
    }

				/// <summary>
				/// 改变顶灯比例
				/// </summary> 
				public void ChangeCeilingLightScale(Params paramsData, GameObject _3dObj){  
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightScale start ");
						// Resizes the child at index 0, not _3dObj itself. The axes map as x =
						// length / original[0], y = height / original[2], z = width / original[1].
						// For example, length 1200 against original "600_400_300" gives an x scale
						// of 2.
						GameObject xntObj = CHouse3D_Drag.getXNT (_3dObj); 
						if (xntObj != null && _3dObj != null) {
								FurnitureInfo3D furnitureInfo = xntObj.GetComponent<FurnitureInfo3D> (); 
								if (furnitureInfo != null && furnitureInfo.GetMyProductDto() != null) {
								RoomProductDto roomProduct = furnitureInfo.GetMyProductDto ();

								// The undo entry is inserted before any field of the DTO is
								// changed.
								CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, roomProduct, "", null);
	    
										string[] realSizeAry = roomProduct.realSize.Split ('_');
										string[] originalSizeAry = roomProduct.originalSize.Split ('_'); 
										_3dObj.transform.GetChild(0).transform.localScale = new Vector3((float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (originalSizeAry [0]), 
												(float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (originalSizeAry [2]), (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (originalSizeAry [1]));
										roomProduct.realSize = paramsData.length + "_" + paramsData.width + "_" + paramsData.height; 
										// The requested margin becomes the local height as margin
										// / furnitureScale / exceptNum. The DTO is given margin /
										// furnitureScale, one step short of scene units.
										_3dObj.transform.localPosition = new Vector3 (_3dObj.transform.localPosition.x, (float)paramsData.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z); 
										roomProduct.setProMarginFloor(paramsData.margin / ShareMethods.furnitureScale); 
										ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightScale end ");
						} 
				} 
				} 

				/// <summary>
				/// 改变顶灯位置
				/// </summary> 
				/// <param name="tuningType">Tuning type.</param>
				public void ChangCeilingLightFineTuning(string tuningType, GameObject _3dGObj){
				if (_3dGObj == null) {
								return;
						}
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangCeilingLightFineTuning start tuningType=" + tuningType);
						GameObject xntObj = CHouse3D_Drag.getXNT (_3dGObj);
						if (xntObj == null) {
								return;
						}
						FurnitureInfo3D furnitureInfo = xntObj.GetComponent<FurnitureInfo3D> ();
						if (furnitureInfo == null) {
								return;
						}
						RoomProductDto roomProduct = furnitureInfo.GetMyProductDto ();
						if (roomProduct == null) {
								return;
						}

						CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, roomProduct, "", null);


						// Each call moves the light 0.05 scene units. "up" and "down" move along
						// z, "left" and "right" along x, and y never changes. Any other string
						// leaves the position as is, but an undo entry has still been recorded and
						// the coordinate is still rewritten.
						float xishu = 0.05f; 
						Vector3 v3 = _3dGObj.transform.localPosition; 
						if (tuningType == "up") {
								_3dGObj.transform.localPosition = new Vector3 (v3.x, v3.y, v3.z + xishu);
						} else if (tuningType == "down") {
								_3dGObj.transform.localPosition = new Vector3 (v3.x, v3.y, v3.z - xishu);
						} else if (tuningType == "left") {
								_3dGObj.transform.localPosition = new Vector3 (v3.x-xishu, v3.y, v3.z );
						} else if (tuningType == "right") {
								_3dGObj.transform.localPosition = new Vector3 (v3.x+xishu, v3.y, v3.z );
						} 
						// Writes the position back as "x*exceptNum_z*exceptNum", the format
						// ChangeProductModelAndMakeUp splits and divides by exceptNum.
						roomProduct.coordinate = (_3dGObj.transform.localPosition.x * ShareMethods.exceptNum)+ "_" + (_3dGObj.transform.localPosition.z * ShareMethods.exceptNum);
				   
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangCeilingLightFineTuning end");
				}

				/// <summary>
				/// 改变顶灯灯光亮度
				/// </summary>
				/// <param name="bright">Bright.</param>
				public void ChangeCeilingLightBright(float bright, GameObject currentChooseProduct){
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightBright start bright=" + bright.ToString());
						// Same tenfold scale as the range method. For example, bright 0.25 sets
						// intensity 2.5 and stores lightness 0.25.
						GameObject xntObj = CHouse3D_Drag.getXNT (currentChooseProduct); 
						FurnitureInfo3D _furnitureInfo = xntObj.GetComponent<FurnitureInfo3D> (); 
						UnityEngine.Light _curLight = xntObj.GetComponent <UnityEngine.Light>(); 
						if (_curLight != null)
								_curLight.intensity = bright * 10f; 
						_furnitureInfo.GetMyProductDto ().lightness = bright; 
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightBright end");
				} 
    /// <summary>
    /// 改变顶灯类型
    /// </summary>
    /// <param name="changType">Change type.</param>
				public void ChangeCeilingLightType(string changType, GameObject currentChooseProduct){
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightType start changType=" + changType);
						GameObject xntObj = CHouse3D_Drag.getXNT (currentChooseProduct); 
						FurnitureInfo3D furnitureInfo = xntObj.GetComponent<FurnitureInfo3D> (); 
						UnityEngine.Light currentLight = xntObj.GetComponent <UnityEngine.Light>(); 
						if (currentLight == null) {
								return;
						}
		   
						// Three presets set intensity and range. For example, "ZiranLight_DJ"
						// gives intensity 2.5 and range 5, which are stored as lightness 0.25 and
						// lightRange 0.5. An unknown type changes no light value, but the DTO is
						// still rewritten from the light's current values.
						if (changType == "LengLight_DJ") {
								currentLight.intensity = 1f; //第二个亮度
								currentLight.range = 10f;
						} else if (changType == "NuanLight_DJ") {
								currentLight.intensity = 5f; //默认亮度
								currentLight.range = 10f;
						} else if (changType == "ZiranLight_DJ") {
								currentLight.intensity = 2.5f; //第三个亮度
								currentLight.range = 5f;
						} 
	    
						RoomProductDto _furnitureDto = furnitureInfo.GetMyProductDto (); 
						_furnitureDto.lightRange = currentLight.range / 10f; 
						_furnitureDto.lightness = currentLight.intensity / 10f;
	    
		    
						Transform xntPatent = xntObj.transform.parent;	    
						// Every child of the xnt object's parent is tinted a grey whose three
						// channels each equal fMainColor + intensity * fManColorXishu, with alpha
						// 1. Each child is expected to carry a Renderer.
						for (int i = 0; i < xntPatent.childCount; i++) { 
						   xntPatent.GetChild(i).GetComponent<Renderer>().material.color = new Color(fMainColor + currentLight.intensity * fManColorXishu, fMainColor + currentLight.intensity * fManColorXishu, fMainColor + currentLight.intensity * fManColorXishu, 1f);
	    }
    
						// Called after the DTO holds the new range and lightness, so it receives
						// the updated values.
						CHouse3D.cHouse3D.TwoClickXiDingDeng(_furnitureDto);
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightType end");
    } 


				/// <summary>
				/// 修改雕刻的长宽
				/// </summary>
				public void ModificationSculptureWidthAndLength(Params paramsData, GameObject _3dObj) {
						if (_3dObj == null || paramsData == null) {
								return;
						}
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSculptureWidthAndLength start");
						GameObject xntObj = CHouse3D_Drag.getXNT (_3dObj);
						if (xntObj != null) {
								FurnitureInfo3D furnitureInfo = xntObj.GetComponent<FurnitureInfo3D> ();
								if (furnitureInfo != null && furnitureInfo.GetMyProductDto () != null) {
										RoomProductDto roomProduct = furnitureInfo.GetMyProductDto ();  
										CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, roomProduct, "", null);
										string[] orifurSize = roomProduct.originalSize.Split ('_'); 
										// Scales _3dObj itself, with z fixed at 1. x is width /
										// original[0] and y is height / original[2]. For example,
										// width 800 and height 300 against "400_20_600" give a
										// scale of (2, 0.5, 1).
										_3dObj.transform.localScale = new Vector3 ((float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (orifurSize [0]), 
												(float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (orifurSize [2]), 1f);
										// The middle size entry is copied from originalSize, so
										// realSize keeps the original depth. The example above
										// stores "800_20_300".
										roomProduct.realSize = paramsData.width + "_" + orifurSize [1] + "_" + paramsData.height;
								}
						}

					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSculptureWidthAndLength end");
				} 
				/// <summary>
				/// 雕刻 修改产品的缩放和大小
				/// isClickToModifyTheProductSize True 点击修改产品大小,，false 拖动修改产品大小
				/// </summary>
				public void ModificationSucaiScale(Params paramsAry, GameObject _3dObj, bool isClickToModifyTheProductSize) {
				ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale begin");
						// Each missing link (object, xnt object, FurnitureInfo3D, DTO) ends the
						// method silently, before any undo entry or change.
						if (_3dObj == null) {
								return;
						} 
						GameObject xntObj = CHouse3D_Drag.getXNT (_3dObj);
						if (xntObj == null) {
								return;
						}
						FurnitureInfo3D furnitureInfo = xntObj.GetComponent<FurnitureInfo3D> ();
						if (furnitureInfo == null) {
								return;
						}
						RoomProductDto roomProduct = furnitureInfo.GetMyProductDto ();
						if (roomProduct == null) {
								return;
						}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 1"); 
				  
						// For defaultZhuZi, three class-level lists are cleared and filled by
						// reference before the rescale. The three-argument overload further down
						// applies them after the rescale, so these two calls must keep their order
						// around the scaling.
						if (furnitureInfo.myProSort == ProduceSortList.defaultZhuZi && _3dObj != null) {
							if (proScaleVec != null) proScaleVec.Clear();
							if (proDtoPart != null) proDtoPart.Clear();
							if (proDtoOwn != null) proDtoOwn.Clear();
							DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithScaleZhuZi(roomProduct, _3dObj,
								                    ref proScaleVec, ref proDtoPart, ref proDtoOwn);
						}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 2");



						// The undo entry comes after the ZhuZi snapshot but before any position or
						// scale change.
						CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, roomProduct, "", null);
						
						// For category 3180, height is forced to 0.003 only when the margin is
						// below 10; otherwise the position is left alone. Every other category
						// gets margin / furnitureScale / exceptNum.
						if (roomProduct.categoryID == 3180) {//白描器材
						ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale _roomPro.categoryID == 3180");
								if (paramsAry.margin < 10) {
										_3dObj.transform.localPosition = new Vector3 (_3dObj.transform.localPosition.x, 0.003f, _3dObj.transform.localPosition.z);
								}
						} else { 

								_3dObj.transform.localPosition = new Vector3 (_3dObj.transform.localPosition.x, (float)paramsAry.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);
						}
				
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 3");
						// Length and width ratios divide the requested size by originalSize
						// entries 0 and 1.
						string[] oriSizeAry = roomProduct.originalSize.Split ('_');   
						float lengthL = (float)paramsAry.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (oriSizeAry [0]);
						float widthL = (float)paramsAry.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (oriSizeAry [1]);
						float heightL = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (oriSizeAry [2]);
						// A zero original height is replaced by 10 and a zero requested height by
						// 1, so the y scale is never a division by zero and never zero. For
						// example, original height 0 with request 0 gives 1 / 10 = 0.1.
						if (heightL == 0) heightL = 10f;
						if (paramsAry.height == 0) paramsAry.height = 1; 
						// Products with a non-empty wallGUID that lacks "_3DFloor", or in category
						// 7333, are scaled on the object itself. All others are scaled on child 0.
						if ((roomProduct.wallGUID != null && roomProduct.wallGUID.Length > 0 && !roomProduct.wallGUID.Contains("_3DFloor")) ||  
					roomProduct.categoryID == 7333) {
								// A negative existing scale marks a mirrored axis, so the new
								// ratio takes its sign. For example, a current x of -1.5 and a new
								// ratio of 2 give -2.
								if (_3dObj.transform.localScale.x < 0)
										lengthL = -lengthL;
								if (_3dObj.transform.localScale.z < 0)
										widthL = -widthL;
								// The y scale is the requested height divided by the original
								// height, after both zero substitutions above.
								_3dObj.transform.localScale = new Vector3 (lengthL, (float)paramsAry.height/ heightL, widthL); 
						} else { 
								if (_3dObj.transform.GetChild(0).localScale.x < 0)
										lengthL = -lengthL;
								if (_3dObj.transform.GetChild(0).localScale.z < 0)
										widthL = -widthL;
								_3dObj.transform.GetChild(0).localScale = new Vector3 (lengthL, (float)paramsAry.height/ heightL, widthL);								
						}
				
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 4");
	
						GameObject _2dObj = ShareMethods.GetProductGObj (roomProduct.gUID);
						// realSize is overwritten with the requested sizes before the 2D object
						// reads it back below.
						roomProduct.realSize = paramsAry.length + "_" + paramsAry.width + "_" + paramsAry.height; 
						if (!isClickToModifyTheProductSize) {//点击修改产品大小 高度已设置好不要修改，拖动修改产品大小 高度设置到高度
								roomProduct.HandleSetProMarginFloor(paramsAry.margin / ShareMethods.furnitureScale);
						}
						// The plan object may be absent, in which case only the 3D side and the
						// DTO change. The widget takes length and width divided by furnitureScale,
						// truncated to int. The collider takes the same values as floats.
						if (_2dObj != null) {
								ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale _2dObj != null");
								string[] _realSizeAry = roomProduct.realSize.Split ('_');
								float _length = float.Parse (_realSizeAry [0]) / (float)ShareMethods.furnitureScale;
								float _width = float.Parse (_realSizeAry [1]) / (float)ShareMethods.furnitureScale;
								
								if (_2dObj.GetComponent<UITexture> () != null && _2dObj.GetComponent<UITexture> ().GetComponent<UIWidget>() != null) {
										_2dObj.GetComponent<UITexture> ().GetComponent<UIWidget> ().width = (int)_length;
										_2dObj.GetComponent<UITexture> ().GetComponent<UIWidget> ().height = (int)_width;
								}
								if (_2dObj.GetComponent<BoxCollider> () != null) 
										_2dObj.GetComponent<BoxCollider> ().size = new Vector3 (_length, _width, 1f); 

								DrawRoomScript.drawRoomScript.SetSingleFurnitureSize ("", _2dObj, DrawRoomScript.drawRoomScript.IsLengthShow);
						}
						
						// Sort-specific follow-up. defaultShiGaoXian remaps its floor UVs from the
						// floor texture size. defaultLiang and defaultZhuZi refresh UVs on each
						// child of child 0 whose lower-cased name contains "furniture" but not
						// "_xnt".
						if (furnitureInfo.myProSort == ProduceSortList.defaultShiGaoXian && _3dObj != null) {	
								ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale furData.myProSort == ProduceSortList.defaultShiGaoXian");
								GameObject ShiGaoXianFloor = CHouse3D_Drag.getFloor(_3dObj);
								if (ShiGaoXianFloor != null && roomProduct.ProductFloor.TexSize != null && roomProduct.ProductFloor.TexSize.Length > 0) {
										ShareMethods.SetUVMeshChange_Size (ShiGaoXianFloor, "1_" + roomProduct.ProductFloor.TexSize + "_0",false);
								}
						} else if (furnitureInfo.myProSort == ProduceSortList.defaultLiang || furnitureInfo.myProSort == ProduceSortList.defaultZhuZi){
								if (_3dObj != null) {
										GameObject xnt = _3dObj.transform.GetChild(0).gameObject;
										for (int i = 0; i < xnt.transform.childCount; i++) {
												GameObject objForUV = xnt.transform.GetChild(i).gameObject;
												if (!objForUV.name.ToLower ().Contains ("_xnt") && objForUV.name.ToLower ().Contains ("furniture")) {
														DownloadAndCreateAssect.downloadAndCreateAssect.setLiangOrZhuZiTexUV (roomProduct, objForUV);
												}
										}
								}
						}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 5");
						// For defaultZhuZi, the attached line objects are rebuilt for the new
						// size, then the snapshot taken before scaling is applied.
						if (furnitureInfo.myProSort == ProduceSortList.defaultZhuZi && _3dObj != null) {	
								GameObject Liang_obj = _3dObj.transform.GetChild(0).gameObject;
								DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(roomProduct, Liang_obj);
								DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(roomProduct);
								DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithScaleZhuZi(proScaleVec, proDtoPart, proDtoOwn);
						}

					
						// For defaultChuangLianID, the DTO is fetched again by the component's
						// myProGUID and passed with the object to check3DQiangShiPoint.
						if (furnitureInfo.myProSort == ProduceSortList.defaultChuangLianID) {
							RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
							if (roomProDto != null) {
								ShareMethods.shareMethods.check3DQiangShiPoint(_3dObj, roomProDto);
							}
						}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 6");



						// Only for drag resizing: if the current xnt object carries a BoxCollider
						// and the "Furniture" tag, the collider is turned off and tap selection is
						// ended.
						if (!isClickToModifyTheProductSize && DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture")) { //更改了大小 关掉碰撞
								DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
								DrawWallSizeInfo.current.OnTapChooseEnd();								
						}
	     	// Runs for every resize, click or drag, once the new size is in place.
	     	CheckCabinetCollider.checkCurDragCabinetCollider(roomProduct);
					ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale end");
				}


    /// <summary>
    /// 修改2D的产品素材的大小
    /// </summary>
    public void Modification2DProductScale(Params paramsAry, GameObject _2dObj, bool isInsertUndoAndRedo, bool isClickToModifyTheProductSize)
    {
		ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale start");
        if (_2dObj == null)
        {
            return;
        }
        // The plan object's name is used as the product GUID. An unknown name returns before any
        // undo entry or change.
        RoomProductDto roomProduct = ShareMethods.GetProductDataByGUID(_2dObj.name);
        if (roomProduct == null)
        {
            return;
        }
        // Undo is optional here, so callers that record their own entry can skip it.
        if (isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeSuCai, null, null, null, roomProduct, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

		ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 1");
		
		//根据产品ID、长、宽 更改对应的缓存 begin
		if (!string.IsNullOrEmpty(roomProduct.realSize)) {
			// The size cache key is "productID_length_width" built from the old realSize, so its
			// removal must happen before realSize is overwritten. For example, productID 12 with
			// "600_400_750" removes "12_600_400".
			string[] _realSizeAry = roomProduct.realSize.Split('_');
			if (_realSizeAry.Length >= 2) {
				string proIDAndsizeStrKey = roomProduct.productID + "_" + _realSizeAry[0] + "_" + _realSizeAry[1];
				FurnitureSize2D.Instance.proChangeSizeDeleteOldKey(proIDAndsizeStrKey, roomProduct.gUID);
			}
		}
		//根据产品ID、长、宽 更改对应的缓存 end
		
        roomProduct.realSize = paramsAry.length + "_" + paramsAry.width + "_" + paramsAry.height;
       
        // The comment on the next line explains why the margin is written only for drag resizing.
        if (!isClickToModifyTheProductSize)
        { //点击修改产品大小 高度已设置好不要修改，拖动修改产品大小  高度设置到地面
            roomProduct.HandleSetProMarginFloor(paramsAry.margin / ShareMethods.furnitureScale);
        }

        // The new realSize is parsed back, and the same length and width later drive the 3D
        // ratios.
        string[] _realSizeArray = roomProduct.realSize.Split('_');
        float _length = float.Parse(_realSizeArray[0]) / (float)ShareMethods.furnitureScale;
        float _width = float.Parse(_realSizeArray[1]) / (float)ShareMethods.furnitureScale;
        // As in the 3D path, the picture and its collider take the size when the plan object has
        // them (a loading box, whose model did not load, keeps its own).
        if (_2dObj.GetComponent<UITexture>() != null && _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
        {
            _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)_length;
            _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)_width;
            _2dObj.GetComponent<BoxCollider>().size = new Vector3(_length, _width, 1f);
        }
        
		ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 2");
		GameObject furObj3D = ShareMethods.GetProduct3DGObj(_2dObj.name);
		// The 3D counterpart is found by the same name. Without it, only the plan view and the DTO
		// are updated.
		if (furObj3D != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 3");
			if (roomProduct.categoryID == 3180)//白描器材
			{
				// This branch tests the DTO's marginFloor rather than the requested margin, and
				// the other branch uses paramsAry.margin, as in the 3D path.
				if (roomProduct.marginFloor < 10)
				{
					furObj3D.transform.localPosition = new Vector3(furObj3D.transform.localPosition.x, 0.003f, furObj3D.transform.localPosition.z);
				}
			}
			else
			{

				furObj3D.transform.localPosition = new Vector3(furObj3D.transform.localPosition.x, (float)paramsAry.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, furObj3D.transform.localPosition.z);
			}
			// The ratios reuse the 3D rules: zero heights are substituted, and mirrored axes keep
			// their sign.
			string[] oriSizeAry = roomProduct.originalSize.Split('_');
			float lengthL = float.Parse(_realSizeArray[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(oriSizeAry[0]);
			float widthL = float.Parse(_realSizeArray[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(oriSizeAry[1]);
			float heightL = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(oriSizeAry[2]);
			if (heightL == 0) heightL = 10f;
			if (paramsAry.height == 0) paramsAry.height = 1;

			ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 4");
			
			// The same selection as in ModificationSucaiScale decides whether the object itself or
			// its child 0 is scaled.
			if ((roomProduct.wallGUID != null && roomProduct.wallGUID.Length > 0 && !roomProduct.wallGUID.Contains("_3DFloor")) || roomProduct.categoryID == 7333)
			{
				if (furObj3D.transform.localScale.x < 0)
					lengthL = -lengthL;
				if (furObj3D.transform.localScale.z < 0)
					widthL = -widthL;
				furObj3D.transform.localScale = new Vector3(lengthL, (float) paramsAry.height / heightL, widthL);
			}
			else
			{
				if (furObj3D.transform.GetChild(0).localScale.x < 0)
					lengthL = -lengthL;
				if (furObj3D.transform.GetChild(0).localScale.z < 0)
					widthL = -widthL;
				furObj3D.transform.GetChild(0).localScale = new Vector3(lengthL, (float) paramsAry.height / heightL, widthL);
			}
		}
		
		// Wall dimensions are refreshed first, then this object's own size label.
		DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
		

        DrawRoomScript.drawRoomScript.SetSingleFurnitureSize("", _2dObj, DrawRoomScript.drawRoomScript.IsLengthShow);
		
		// Every other non-deleted product with the same productID, excluding this one, has its
		// plan label redrawn, provided its plan object exists.
		foreach (RoomProductDto dto in ShareMethods.currentProgramData.RoomProductDtoList) {
			if (dto != null && dto.DeleteStatus != 1 && dto.gUID != roomProduct.gUID && dto.productID == roomProduct.productID) {
				GameObject tempOneObj = ShareMethods.GetProductGObj(dto.gUID);
				if (tempOneObj != null) {
					FurnitureSize2D.Instance.SetFurnitureLabel(tempOneObj.transform, true);
				}
			}
		}
		
		ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale end");
    }

	/// <summary>
	/// 修改3D产品组合的大小
	/// </summary>
	public void Modification3DGroup(Params paramsAry, GameObject _3dObj)
	{
		if (_3dObj == null)
		{
			return;
		}
		HouseGroupProduct groupProduct=null;
		HouseGroupProduct childGroup = null;
		// Only the first-level child group is used. A product outside any group leaves the method
		// with no effect.
		GroupController.Instance.GetProductInGroupAndLevel1Group(_3dObj.name, out groupProduct, out childGroup);
		if (childGroup != null)
		{
			GameObject _3dGroupObj = GroupController.Instance.getGroupNodeObjIn3D(childGroup.GUID);
			if (_3dGroupObj != null)
			{
				// Sets the group node's world y, not its local y, to margin / 1000. x and z are
				// kept.
				_3dGroupObj.transform.position = new Vector3(_3dGroupObj.transform.position.x, (float)(paramsAry.margin / 1000), _3dGroupObj.transform.position.z);
				// Passes the moved group node so the scene and the stored data are refreshed after
				// the move. This method records no undo entry.
				CHouse3D_Drag.current.moveEndReflushData(null, _3dGroupObj.transform, _3dGroupObj, true, false, "");
			}
		}
	}

	/// <summary>
	/// 修改2D组合素材
	/// </summary>
	public void Modification2DGroup(Params paramsAry, GameObject _2dObj)
	{
		if (_2dObj == null)
		{
			return;
		}
		HouseGroupProduct groupProduct=null;
		HouseGroupProduct childGroup = null;
		GroupController.Instance.GetProductInGroupAndLevel1Group(_2dObj.name, out groupProduct, out childGroup);
		if (childGroup != null)
		{  
			// The MoveGroup undo entry is inserted before marginFloor changes.
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, childGroup, null, null, null);
            // Only the group data changes here, with the margin divided by 10. No scene object is
            // moved by this method.
            childGroup.marginFloor = paramsAry.margin / 10;
		}
	}

}
