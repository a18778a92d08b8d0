/*
 * Shapes for fetching an introduction folder tree and for marking a reminder as read. Folders
 * point to their parent by ParentFolderID and hold their files inline.
 */
using System;
using System.Collections.Generic;
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class GetIntroductionRequestData
{
	public int CustomerID { get; set; }
	public int ClientOSType{get;set;}
	public string LanguageCode { get; set; }
}

public class GetIntroductionReponseData : defaultData
{
	public GetIntroductionReponseResultData Result { get; set; }
}

public class GetIntroductionReponseResultData
{
	public bool IsEnableIntroduction { get; set; }
	public string IntroductionTitle { get; set; }
	public List<GetIntroductionFolders> Folders { get; set; }
}

public class GetIntroductionFolders
{
	public int ID { get; set; }
	public string Name {get;set;}
	/// <summary>
	/// Nullable, so a folder can arrive with no parent id.
	/// </summary>
	public int? ParentFolderID {get;set;}
	public string ParentFolderName { get; set; }
	public int Sequence { get; set; }
	public bool IsJustForImage { get; set; }

	/// <summary>
	/// Subfolders are listed only as strings, while files come back as full FoldersInFiles objects.
	/// </summary>
	public List<string> SubFolders { get; set; }
	public List<FoldersInFiles> Files { get; set; }
}

public class FoldersInFiles
{
	public int ID { get; set; }
	public string Name {get; set; }
	public int Type { get; set; }
	public string FileTypeDesc { get; set; }
	/// <summary>
	/// FolderID refers back to the owning folder's ID.
	/// </summary>
	public int FolderID { get; set; }
	public bool IsJustForImage { get; set; }
	public string Url { get; set; }
}

public class ReadReminderRequestData
{
	public int CustomerID { get; set; }
	public int ReminderID { get; set; }
	public string LanguageCode { get; set; }
}
