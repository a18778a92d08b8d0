// Stand-in for the Highlighting System plug-in's HighlightableObject: a component that marks an
// object as outlined. There is no renderer here, so it holds nothing; the program only finds and
// removes it.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
}
