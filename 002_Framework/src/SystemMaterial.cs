/*
 * Rebuilds a grid of material icons each time the object is enabled. It first destroys the first
 * child of each posBg slot, then creates a MaterialShow icon for every material with a positive
 * count. Upgrade materials are placed first, then condition materials, then craft materials. Each
 * icon takes the next slot through the shared count field, which DeleteChild resets to zero.
 */
using UnityEngine;

public class SystemMaterial : MonoBehaviour {
	public Transform[] posBg;
	public GameObject _Material;
	private int count;
	public SystemCraftAndUpgrade _systemCraftAndUpgrade;

	private void OnEnable () {
		DeleteChild ();
		InstanceMaterialUpgrade ();
		InstanceMaterialCondition ();
		InstanceMaterialCraft ();
	}

	void DeleteChild(){
		count = 0;
		for (int i = 0; i < posBg.Length; i++) {
			if(posBg[i].childCount>0){
				Destroy (posBg [i].GetChild (0).gameObject);
			}
		}
	}

	private void InstanceMaterialUpgrade () {
		for(int i = 0; i < GameManager.MaterialUpgrade.Length; i++){
			if((int)GameManager.MaterialUpgrade[i]>0){
				// khoi tao
				var _mat = Instantiate (_Material);
				_mat.GetComponent<MaterialShow> ().type = i;
				// Kind codes: 1 marks upgrade materials, 0 craft materials and 2 condition
				// materials. Icons pass the kind back in ShowInfo.
				_mat.GetComponent<MaterialShow> ().typeMaterial = 1;
				_mat.GetComponent<MaterialShow>()._Number = (int)GameManager.MaterialUpgrade [i];
				SetChild (_mat);
			}
		}
	}

	private void InstanceMaterialCraft () {
		
		for(int i = 0; i < GameManager.NumberMaterial.Length; i++){
			if((int)GameManager.NumberMaterial[i]>0){
				// khoi tao
				var _mat = Instantiate (_Material);
				_mat.GetComponent<MaterialShow> ().type = i;
				_mat.GetComponent<MaterialShow> ().typeMaterial = 0;
				_mat.GetComponent<MaterialShow>()._Number = (int)GameManager.NumberMaterial [i];
				SetChild (_mat);
				}
		}
	}

	private void InstanceMaterialCondition () {
		for(int i = 0; i < GameManager.MaterialCondition.Length; i++){
			if((int)GameManager.MaterialCondition[i]>0){
				// khoi tao
				var _mat = Instantiate (_Material);
				_mat.GetComponent<MaterialShow> ().type = i;
				_mat.GetComponent<MaterialShow> ().typeMaterial = 2;
				_mat.GetComponent<MaterialShow>()._Number = (int)GameManager.MaterialCondition[i];
				SetChild (_mat);
			}
		}
	}
		
	/// <summary>
	/// Puts the icon in slot posBg[count], resets its scale and position within that slot, and
	/// advances count. It also gives the icon this component so it can call back ShowInfo.
	/// </summary>
	public void SetChild(GameObject _mat){
		_mat.GetComponent<MaterialShow> ()._systemMat = GetComponent<SystemMaterial> ();
		_mat.transform.SetParent (posBg [count]);
		_mat.transform.localScale = Vector3.one;
		_mat.transform.localPosition = Vector3.zero;
		count++;
	}

	public void ShowInfo(int _typeMaterial, int _type){
		_systemCraftAndUpgrade.ShowInfoMateral (_typeMaterial, _type);
	}

}
