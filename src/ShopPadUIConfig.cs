/*
 * An empty MonoBehaviour, so attaching it adds no fields or behavior.
 */
using UnityEngine;
using Garlalor.UI;

public class ShopPadUIConfig : MonoBehaviour 
{

}
