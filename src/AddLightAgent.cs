/*
 * Data shapes for light settings. LightTypeList holds two lists of LightTypeData, and each light
 * type carries its brightness bounds, named brightness presets and color choices. ColorTemList
 * maps each Knum entry to an R, G, B triple of ints. None of these classes holds logic; they only
 * carry values.
 */
using System.Collections.Generic;
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class LightTypeList {
	public List<LightTypeData> SheDengList {
		get;
		set;
	}

	public List<LightTypeData> MianGuangList {
		get;
		set;
	}
}

public class LightTypeData {
	public RenderLightShowType ShowInLIst {
		get;
		set;
	}

	public string LightType {
		get;
		set;
	}

	public string Name {
		get;
		set;
	}

	public int DefaultLight {
		get;
		set;
	}

	public string intensityType {
		get;
		set;
	}
	/// <summary>
	/// Upper and lower bounds for the light value; nothing here checks that DefaultLight falls
	/// between them.
	/// </summary>
	public int LightMaxValue {
		get;
		set;
	}
	public int LightMinValue {
		get;
		set;
	}

	public List<LightBrightNess> Brightness {
		get;
		set;
	}

	public string DefaultColor {
		get;
		set;
	}

	public List<string> Colors {
		get;
		set;
	}
}

public class LightBrightNess {

	public string Name {
		get;
		set;
	}

	public int Number {
		get;
		set;
	}
}

public class ColorTemList {

	public List<ColorTempNode> TempList {
		get;
		set;
	}
}

public class ColorTempNode {

	public int Knum {
		get;
		set;
	}
	public int R {
		get;
		set;
	}
	public int G {
		get;
		set;
	}
	public int B {
		get;
		set;
	}
}
