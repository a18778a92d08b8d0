/*
 * Shapes for submitting a render job and polling its progress. SubmitRenderRequestData sends the
 * scene description as a JSON string in InputJson, and its response returns a RenderTaskID.
 * GetRenderProejctStatusRequestData asks about several projects at once by id and gets a list of
 * status entries back.
 */
using System;
using System.Collections.Generic;
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class SubmitRenderRequestData
{
	public int CustomerID { get; set; }
	public int ExportImageType { get; set; }
	public int ExportImageResolutionID { get; set; }
	/// <summary>
	/// InputJson is a string, so the render JSON travels as an escaped string inside the outer
	/// request body, not as a nested object.
	/// </summary>
	public string InputJson { get; set; }               //用于渲染的json
	public string SolutionGUID { get; set; }             //设计guid
	public string RoomGUID { get; set; }                 //渲染房间guid
	public string ImageGUID { get; set; }                //图片guid
	public int ClientOSType { get; set; }
	public string LoadingImagePath { get; set; }			//本地loading图Path
	public string LanguageCode { get; set; }
}

public class SubmitRenderReponseResultData : defaultData
{
	public SubmitRenderReponseData Result { get; set; }
}

public class SubmitRenderReponseData
{
	public int PendingProejectsCount { get; set; }
	public int RenderTaskID { get; set; }
	public int Video480p { get; set; }
	public int Video720p { get; set; }
	public int Video1080p { get; set; }
}

public class GetRenderProejctStatusRequestData
{
	public int CustomerID { get; set; }
	public int ClientOSType { get; set; }
	public string LanguageCode { get; set; }
	/// <summary>
	/// A list, so one status call can cover many render projects.
	/// </summary>
	public List<int> RenderProjectIDList { get; set; }
}

public class GetRenderProejctStatusReponseResultData : defaultData
{
	public List<GetRenderProejctStatusReponseData> Result { get; set; }
}

public class GetRenderProejctStatusReponseData
{
	public int ID { get; set; }
	public int Status { get; set; }
	public string RenderCompleted { get; set; }
	public string ExportImageUrl { get; set; }
	public string ExportSmallImageUrl { get; set; }
	public string ErrorMessage { get; set; }
	public int Progress { get; set; }
	/// <summary>
	/// Times here are plain strings; no date parsing happens in these classes.
	/// </summary>
	public string MaxStartTime { get; set; }
	public int ExportImageType { get; set; }
	public string PanoUrl { get; set; }
	public int UpdateResolutionRenderID { get; set; }        //原始的渲染id
	public string LoadingImageServerPath {get;set;}			//loading图serverPath
}
