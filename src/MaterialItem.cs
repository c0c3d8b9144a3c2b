/*
 * Fills one material slot in the UI from the shared DataController and CanvasProcessing lists, and
 * sends clicks to a view chosen by material type. LoadInfoMat must run first, because BtnOnClick
 * reads the IdMat it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialItem : MonoBehaviour
{
    public int IdMat;
    public Image ImgMat;
    public Text TxtNumMat;
    public GameObject Outer;
    public void LoadInfoMat(int id)
    {
        IdMat = id;
        ImgMat.sprite = CanvasProcessing.Ins.LstImgMat[IdMat];
        TxtNumMat.text = DataController.Ins.LstNumMat[IdMat].ToString();
        // Only type 3 materials change Outer. It is shown when the stock of both ingredients
        // covers the required counts: needing 2 and 1 while holding 3 and 1 shows it, and holding
        // 1 and 1 hides it.
        if(DataController.Ins.LstMaterialData[IdMat].TypeMaterial==3)
        {
            bool check = false;
            int idm1= DataController.Ins.LstMaterialData[id].IdMat1;
            int idm2 = DataController.Ins.LstMaterialData[id].IdMat2;
            int num1 = DataController.Ins.LstMaterialData[id].NumMat1;
            int num2 = DataController.Ins.LstMaterialData[id].NumMat2;
            int have1 = DataController.Ins.LstNumMat[idm1];
            int have2=DataController.Ins.LstNumMat[idm2];
            if (num1 <= have1 && num2<=have2)
            {
                check = true;
            }
            else check= false;
            if(check == true)
            {
                Outer.SetActive(true);
            }else Outer.SetActive(false);
        }
    }
    public void BtnOnClick()
    {
        // Type 3 opens the build view and any other type opens the material info view. Both play
        // the same sound.
        if (DataController.Ins.LstMaterialData[IdMat].TypeMaterial == 3)
        {
            CanvasProcessing.Ins.LoadInfoBuildGun(IdMat);
            SoundController.Ins.PlaySound(SoundController.Ins.uimapw, 1);
        }
        else
        {
            CanvasProcessing.Ins.ShowInfoMat(IdMat);
            SoundController.Ins.PlaySound(SoundController.Ins.uimapw, 1);
        }
    }
}
