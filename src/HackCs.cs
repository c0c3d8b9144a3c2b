/*
 * A panel for choosing guns for two slots and changing gun and player levels held in
 * DataController. OnEnable gives each button in LstBtn the sprite at the same index in LstGun,
 * loads the slot guns from PlayerPrefs, refreshes the slots and selects slot 0. Slot 2 defaults to
 * -1, meaning empty. SelectSlot moves the Stroke highlight and sets IdSlot, which SelectGun uses
 * to pick the slot that receives a clicked button's index. Gun level buttons keep levels within 1
 * to 10, write them back and save. Player level buttons step the level by one without a range
 * check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HackCs : MonoBehaviour
{
    public List<Sprite> LstGun;
    public Image ImgGun1, ImgGun2;
    public Text TxtLvGun1, TxtLvGun2;
    public List<GameObject> LstBtn;
    public Button BtnGun1, BtnGun2;
    public int IdGun1, IdGun2, LvGun1, LvGun2;
    public int IdSlot;
    public GameObject Stroke;
    public Text TxtLvPlayer;
    
    
    private void OnEnable()
    {
        for (int i = 0; i < LstBtn.Count; i++)
        {
            // LstGun needs at least as many sprites as LstBtn has buttons, since button i shows
            // LstGun[i].
            LstBtn[i].transform.GetChild(0).GetComponentInChildren<Image>().sprite = LstGun[i];
            LstBtn[i].transform.GetChild(0).GetComponentInChildren<Image>().SetNativeSize();
        }
        IdGun1 = PlayerPrefs.GetInt("IdGun0", 0);
        IdGun2 = PlayerPrefs.GetInt("IdGun1", -1);
        SetInfoSlot();
        SelectSlot(0);
        TxtLvPlayer.text = DataController.Ins.LstPlayersPP[PlayerCrl.Ins.IdPlayer].Level.ToString();
    }
    
    public void SelectSlot(int id)
    {
        if (id == 0)
        {
            Stroke.transform.position = BtnGun1.transform.position;
            IdSlot = 0;
        }
        else
        {
            Stroke.transform.position = BtnGun2.transform.position;
            IdSlot =1;
        }
    }
    public void SelectGun(GameObject obj)
    {
        // The clicked button's index in LstBtn is the gun id; an object not in the list changes
        // nothing.
        for (int i = 0; i < LstBtn.Count; i++)
        {
            if (LstBtn[i] == obj)
            {
                if (IdSlot == 0)
                {
                    IdGun1 = i;
                    SetInfoSlot();
                }
                else
                {
                    IdGun2 = i;
                    SetInfoSlot();
                }
            }
        }
    }

    public void SetInfoSlot()
    {
        // An id of -1 leaves that slot's previous image and level text as they were.
        if (IdGun1 != -1)
        {
            ImgGun1.sprite = LstGun[IdGun1];
            ImgGun1.SetNativeSize();
            LvGun1 = DataController.Ins.LstGunsPP[IdGun1].Level;
            TxtLvGun1.text = LvGun1.ToString();
        }
        if (IdGun2 != -1)
        {
            ImgGun2.sprite = LstGun[IdGun2];
            ImgGun2.SetNativeSize();
            LvGun2 = DataController.Ins.LstGunsPP[IdGun2].Level;
            TxtLvGun2.text = LvGun2.ToString();
        }
    }

    public void BtnUpLvSlot1()
    {
        // This caps the level at 10; a press at level 10 still writes and saves 10 unchanged.
        if (LvGun1 < 10)
        {
            LvGun1++;
        }
        DataController.Ins.LstGunsPP[IdGun1].Level = LvGun1;
        DataController.Ins.SaveDataGuns();
        SetInfoSlot();
    }
    public void BtnBtnDownLvSlot1()
    {
        if (LvGun1 > 1)
        {
            LvGun1--;
        }
        DataController.Ins.LstGunsPP[IdGun1].Level = LvGun1;
        DataController.Ins.SaveDataGuns();
        SetInfoSlot();
    }
    public void BtnUpLvSlot2()
    {
        // Slot 2 may be empty (-1); returning early keeps -1 from being used as an index into
        // LstGunsPP.
        if(IdGun2 == -1)
        {
            return;
        }

        if (LvGun2 < 10)
        {
            LvGun2++;
        }
        DataController.Ins.LstGunsPP[IdGun2].Level = LvGun2;
        DataController.Ins.SaveDataGuns();
        SetInfoSlot();
    }
    public void BtnBtnDownLvSlot2()
    {
        if (IdGun2 == -1)
        {
            return;
        }
        if (LvGun2 > 1)
        {
            LvGun2--;
        }
        DataController.Ins.LstGunsPP[IdGun2].Level = LvGun2;
        DataController.Ins.SaveDataGuns();
        SetInfoSlot();
    }
    public void Exit()
    {
        gameObject.SetActive(false);
    }

    public void BtnUpLvPlayer()
    {
        DataController.Ins.LstPlayersPP[PlayerCrl.Ins.IdPlayer].Level++;
        TxtLvPlayer.text = DataController.Ins.LstPlayersPP[PlayerCrl.Ins.IdPlayer].Level.ToString();
    }

    public void BtnBtnDownLvPlayer()
    {
        DataController.Ins.LstPlayersPP[PlayerCrl.Ins.IdPlayer].Level--;
        TxtLvPlayer.text = DataController.Ins.LstPlayersPP[PlayerCrl.Ins.IdPlayer].Level.ToString();
    }
}
