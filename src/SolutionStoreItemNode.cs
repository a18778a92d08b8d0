/*
 * Holds the references for one store item's card: its image, loading object, button and three text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class SolutionStoreItemNode : MonoBehaviour
{
    public RawImage image;
    public GameObject LoadingObj;
    public Button clickBtn;
    public Text name, Price, DePrice;
}
