/*
 * Toggle handlers that forward EasyTouch auto-select and auto-update settings, and add or remove
 * layers 8, 9 and 10 from its 3D pickable mask.
 */
using HedgehogTeam.EasyTouch;

using UnityEngine;


public class MultiLayerUI : MonoBehaviour
{
	
	public void SetAutoSelect( bool value)
	{
		EasyTouch.SetEnableAutoSelect(value);
	}
	
	public void SetAutoUpdate( bool value){
		EasyTouch.SetAutoUpdatePickedObject(value);
	}
	
	
	public void Layer1(bool value)
	{
		LayerMask l =  EasyTouch.Get3DPickableLayer();		
		if (value){
			l |= (1 << 8);
		}
		else{
			// Together with the next line this computes l & ~bit by De Morgan; e.g. mask
			// 0b100000001 becomes 0b000000001 when layer 8 is removed.
			l = ~ l; // invert
			l = ~ (l | (1 << 8)); // remove layer
		}
		
		EasyTouch.Set3DPickableLayer(l);
	}
	
	public void Layer2(bool value){
		LayerMask l =  EasyTouch.Get3DPickableLayer();		
		if (value){
			l |= (1 << 9);
		}
		else{
			l = ~ l; // invert
			l = ~ (l | (1 << 9)); // remove layer
		}
		
		EasyTouch.Set3DPickableLayer(l);
	}
	public void Layer3(bool value){
		LayerMask l =  EasyTouch.Get3DPickableLayer();		
		if (value){
			l |= (1 << 10);
		}
		else{
			l = ~ l; // invert
			l = ~ (l | (1 << 10)); // remove layer
		}
		
		EasyTouch.Set3DPickableLayer(l);
	}
}
