using System;
using System.Collections.Generic;

/// <summary>The AI-generated rooms saved with a design.</summary>
[Serializable]
public class HouseAIRoomData
{
    public List<AIRoomS> AIRoomS = new List<AIRoomS>();
}
