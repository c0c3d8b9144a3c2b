/*
 * Drives a weapon-crafting screen. Each time it is enabled it rebuilds a grid of the materials the
 * player owns, and if a weapon canvas is open it preselects the recipe for the weapon picked
 * there. LoadInfoBuildGun reads a recipe from DataController, fills the blueprint and two
 * ingredient slots, tints any slot that falls short in red, and shows the build button only when
 * everything is available. Building deducts the counts, saves, and unlocks the gun. It then plays
 * a Spine animation whose events trigger sounds and, at the end, a scale-up of the finished gun.
 * Exiting hands control back to the weapon canvas or the home screen and destroys this canvas.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Spine.Unity.AttachmentTools;



public class CanvasProcessing : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static CanvasProcessing Ins;
    public MaterialItem MaterialItem;
    /// <summary>
    /// Instantiated grid items owned by this canvas; LoadMaterial destroys and recreates all of
    /// them.
    /// </summary>
    public List<MaterialItem> LstMaterial;
    /// <summary>
    /// Indexed by material index, the same index used for LstMaterialData and LstNumMat.
    /// </summary>
    public List<Sprite> LstImgMat;
    public Transform ContentMat;


    /// <summary>
    /// Indexed by gun id; ShowInfo handles ids 0 to 5.
    /// </summary>
    public List<Sprite> LstImgGun;
    public Image ImgMapGun;
    public Image ImgMat1;
    public Image ImgMat2;
    public Image ImgGun;
    public Image ImgGunSuccess;
    public GameObject BtnBuild;
    public Image ImgGunInfo;
    public Text TxtNameGun;
    public Image ProgressDmg;
    public Image ProgressBull;
    public Image ProgressSpeed;

    /// <summary>
    /// Index into LstMaterialData of the blueprint entry currently shown. Set by LoadInfoBuildGun
    /// and read later by the build, animation and success steps.
    /// </summary>
    public int IdSelect;
    public Text TxtNumMat1;
    public Text TxtNumMat2;
    public Text TxtDmg;
    public Text TxtBull;
    public Text TxtSpeed;
    public GameObject GroupBuild;
    public SkeletonGraphic AnimBuild;
    public GameObject GunSuccess;

    /// <summary>
    /// Ingredient indices kept so the slot buttons can open the info popup after the recipe is
    /// loaded.
    /// </summary>
    public int IdMat1;
    public int IdMat2;

    public GameObject PopupInfoMat;
    public Image ImgMatInfo;
    public Text TxtDesMat;

    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        // The camera is reassigned on every enable. The recipe slots and build button stay hidden
        // until a recipe is chosen.
        GetComponent<Canvas>().worldCamera = Camera.main;
        LoadMaterial();
        ImgMapGun.gameObject.SetActive(false);
        ImgMat1.gameObject.SetActive(false);
        ImgMat2.gameObject.SetActive(false);
        ImgGun.gameObject.SetActive(false);
        TxtNumMat1.gameObject.SetActive(false);
        TxtNumMat2.gameObject.SetActive(false);
        BtnBuild.SetActive(false);
        // Preselection happens only when a weapon canvas exists; otherwise the slots stay hidden
        // until the player picks one.
        if (CanvasWeapon.Ins)
        {
            CheckCanvasWeapon();
        }
    }

    public void CheckCanvasWeapon()
    {
        // Every entry whose IdGun matches the picked weapon is loaded in turn, so if several
        // match, the last one is what stays on screen.
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            if(DataController.Ins.LstMaterialData[i].IdGun == CanvasWeapon.Ins.IdWpPick)
            {
                LoadInfoBuildGun(i);
            }
        }
    }

    public void LoadMaterial()
    {
        // The old items are destroyed first because this runs again after every build; otherwise
        // the grid would accumulate duplicates.
        if(LstMaterial.Count > 0)
        {
            for(int i = 0; i < LstMaterial.Count;i++)
            {
                Destroy(LstMaterial[i].gameObject);
            }
        }

        LstMaterial = new List<MaterialItem>();
        // Two passes: owned materials of type 3 are added first, then all other owned materials,
        // so type 3 always leads the grid. Entries with a count of zero are skipped.
        for (int i = 0; i < DataController.Ins.LstNumMat.Count; i++)
        {
            if(DataController.Ins.LstNumMat[i] > 0 && DataController.Ins.LstMaterialData[i].TypeMaterial == 3)
            {
                MaterialItem Mi = Instantiate(MaterialItem);
                LstMaterial.Add(Mi);
                Mi.LoadInfoMat(i);
                // Scale is reset after parenting because SetParent keeps world scale by default,
                // which can leave a non-unit local scale.
                Mi.transform.SetParent(ContentMat);
                Mi.transform.localScale = Vector3.one;
            }
        }

        for (int i = 0; i < DataController.Ins.LstNumMat.Count; i++)
        {
            if (DataController.Ins.LstNumMat[i] > 0 && DataController.Ins.LstMaterialData[i].TypeMaterial != 3 )
            {
                MaterialItem Mi = Instantiate(MaterialItem);
                LstMaterial.Add(Mi);
                Mi.LoadInfoMat(i);
                Mi.transform.SetParent(ContentMat);
                Mi.transform.localScale = Vector3.one;
            }
        }

        LoadSizeContent();
    }

    public void LoadSizeContent()
    {
        int numRow = 3;
        // Lines of three items, rounded up. For example, 7 items gives 2.333, which rounds to 2.3
        // and then ceils to 3 lines; 10 items gives 3.3, which becomes 4.
        int numCol = Mathf.CeilToInt((float)Math.Round(LstMaterial.Count / 3f, 1));
        print(numCol);
        // Width is fixed for three 94-unit items with 17.35 spacing, which is 316.7. Height is 94
        // per line plus 10.74 between lines plus 21.48 padding. With zero items it comes to 10.74.
        ContentMat.GetComponent<RectTransform>().sizeDelta = new Vector2(94 * numRow + (17.35f * (numRow - 1)) , 94 * numCol + (10.74f * (numCol - 1)) + 21.48f);
    }

    public void ShowInfo(int id)
    {
        ImgGunInfo.sprite = LstImgGun[id];
        ImgGunInfo.SetNativeSize();

        List<WeaponInfo> lstWp = new List<WeaponInfo>();
        // Only ids 0 to 5 select a stat list; the first entry of the chosen list supplies every
        // value shown.
        switch (id)
        {
            case 0:
                lstWp = DataController.Ins.LstWeapon1Info;
                break;
            case 1:
                lstWp = DataController.Ins.LstWeapon2Info;
                break;
            case 2:
                lstWp = DataController.Ins.LstWeapon3Info;
                break;
            case 3:
                lstWp = DataController.Ins.LstWeapon4Info;
                break;
            case 4:
                lstWp = DataController.Ins.LstWeapon5Info;
                break;
            case 5:
                lstWp = DataController.Ins.LstWeapon6Info;
                break;

        }
        TxtNameGun.text = lstWp[0].Name;
        // Bars are normalised: damage over 100, bullets over 300, speed over 40. For example,
        // Damage 50 fills half the bar.
        ProgressDmg.fillAmount = lstWp[0].Damage / 100f;
        TxtDmg.text = lstWp[0].Damage.ToString();
        // NumberBull of -1 fills the bar completely, while the text still shows "-1".
        if(lstWp[0].NumberBull == -1)
        {
            ProgressBull.fillAmount = 1;
        }
        else
        {
            ProgressBull.fillAmount = lstWp[0].NumberBull / 300f;
        }
        TxtBull.text = lstWp[0].NumberBull.ToString();
        ProgressSpeed.fillAmount = lstWp[0].Speed / 40f;
        TxtSpeed.text = lstWp[0].Speed.ToString();
    }

    public void LoadInfoBuildGun(int id)
    {
        // id is the blueprint's own index: its count in LstNumMat is how many blueprints are
        // owned, and LstImgMat[id] is its icon.
        IdSelect = id;
        bool isBuild = false;
        int idGun = DataController.Ins.LstMaterialData[id].IdGun;
        ShowInfo(idGun);

        int idMat1 = DataController.Ins.LstMaterialData[id].IdMat1;
        IdMat1 = DataController.Ins.LstMaterialData[id].IdMat1;
        int idMat2 = DataController.Ins.LstMaterialData[id].IdMat2;
        IdMat2 = DataController.Ins.LstMaterialData[id].IdMat2;
        int numMat1 = DataController.Ins.LstMaterialData[id].NumMat1;
        int numMat2 = DataController.Ins.LstMaterialData[id].NumMat2;

        int haveMapGun = DataController.Ins.LstNumMat[IdSelect];
        int haveMat1 = DataController.Ins.LstNumMat[idMat1];
        int haveMat2 = DataController.Ins.LstNumMat[idMat2];


        ImgMapGun.gameObject.SetActive(true);
        ImgMat1.gameObject.SetActive(true);
        ImgMat2.gameObject.SetActive(true);
        ImgGun.gameObject.SetActive(true);
        TxtNumMat1.gameObject.SetActive(true);
        TxtNumMat2.gameObject.SetActive(true);

        ImgGun.sprite = LstImgGun[idGun];
        ImgGun.SetNativeSize();

        ImgMapGun.sprite = LstImgMat[id];
        ImgMat1.sprite = LstImgMat[idMat1];
        ImgMat2.sprite = LstImgMat[idMat2];
        TxtNumMat1.text = numMat1.ToString();
        TxtNumMat2.text = numMat2.ToString();
    

        // Building needs at least one blueprint and enough of both ingredients. For example,
        // needing 3 of material 1 while holding 2 turns ImgMat1 red and hides the button.
        if (haveMapGun > 0 && numMat1 <= haveMat1 && numMat2 <= haveMat2)
        {
            ImgMapGun.color = Color.white;
            ImgMat1.color = Color.white;
            ImgMat2.color = Color.white;
            isBuild = true;
        }
        else
        {
            // In the short case each slot is tinted on its own, so only the missing parts show
            // red.
            if(haveMapGun > 0)
            {
                ImgMapGun.color = Color.white;
            }
            else
            {
                ImgMapGun.color = Color.red;
            }

            if (numMat1 > haveMat1)
            {
                ImgMat1.color = Color.red;
            }
            else
            {
                ImgMat1.color = Color.white;
            }

            if (numMat2 > haveMat2)
            {
                ImgMat2.color = Color.red;
            }
            else
            {
                ImgMat2.color = Color.white;
            }
            isBuild = false;
        }

        if (isBuild)
        {
            BtnBuild.SetActive(true);
        }
        else
        {
            BtnBuild.SetActive(false);
        }

    }

    /// <summary>
    /// The three slot buttons open the same popup, using the ids stored by LoadInfoBuildGun.
    /// </summary>
    public void BtnMapGunBuildClick()
    {
        ShowInfoMat(IdSelect);
    }

    public void BtnMat1BuildClick()
    {
        ShowInfoMat(IdMat1);
    }

    public void BtnMat2BuildClick()
    {
        ShowInfoMat(IdMat2);
    }

    public void ShowInfoMat(int id)
    {
        PopupInfoMat.SetActive(true);
        ImgMatInfo.sprite = LstImgMat[id];

        string nameMat = DataController.Ins.LstMaterialData[id].Name;
        string desMat = DataController.Ins.LstMaterialData[id].Description;
        // The popup text is the name and description joined by " : ".
        TxtDesMat.text = nameMat + " : " + desMat;
    }

    public void BtnExitInfo()
    {
        PopupInfoMat.SetActive(false);
    }

    public void BtnBuildOnclick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
        // Recipe amounts are read again from the data for IdSelect rather than taken from the
        // displayed text.
        int idMat1 = DataController.Ins.LstMaterialData[IdSelect].IdMat1;
        int idMat2 = DataController.Ins.LstMaterialData[IdSelect].IdMat2;
       
        int numMat1 = DataController.Ins.LstMaterialData[IdSelect].NumMat1;
        int numMat2 = DataController.Ins.LstMaterialData[IdSelect].NumMat2;

        // One blueprint plus the recipe amounts are consumed and saved. Amounts are not rechecked
        // here; the button is only visible when LoadInfoBuildGun found enough.
        DataController.Ins.LstNumMat[IdSelect] -= 1;
        DataController.Ins.LstNumMat[idMat1] -= numMat1;
        DataController.Ins.LstNumMat[idMat2] -= numMat2;
        DataController.Ins.SaveNumMaterial();
        // The grid is rebuilt with the new counts, and the recipe slots are hidden, so the player
        // must pick a recipe again.
        LoadMaterial();

        ImgMapGun.gameObject.SetActive(false);
        ImgMat1.gameObject.SetActive(false);
        ImgMat2.gameObject.SetActive(false);
        ImgGun.gameObject.SetActive(false);
        TxtNumMat1.gameObject.SetActive(false);
        TxtNumMat2.gameObject.SetActive(false);
        BtnBuild.SetActive(false);

        int idGun = DataController.Ins.LstMaterialData[IdSelect].IdGun;
        // The unlock is keyed by gun id, not by blueprint index, and is saved immediately.
        DataController.Ins.LstGunsPP[idGun].Unlock = true;
        DataController.Ins.SaveDataGuns();

        GroupBuild.SetActive(true);
        // Reinitialising with overwrite resets the skeleton before the coroutine configures the
        // new run.
        AnimBuild.Initialize(true);
        StartCoroutine(WaitAnimBuild());
    }

    IEnumerator WaitAnimBuild()
    {
        // Uses Unity's object truthiness, so it proceeds once the component reference is live.
        yield return new WaitUntil(() => AnimBuild);

        AnimBuild.Skeleton.SetToSetupPose();
        AnimBuild.AnimationState.ClearTrack(0);
        // EventBuild receives the animation's named events to play sounds and end the sequence.
        AnimBuild.AnimationState.Event += EventBuild;

        int id = DataController.Ins.LstMaterialData[IdSelect].IdGun;
        AnimBuild.Skeleton.SetToSetupPose();
        // The "Gun" slot shows attachment "G" followed by the gun id plus one. For example, gun id
        // 2 uses "G3".
        AnimBuild.Skeleton.SetAttachment("Gun", "G" + (id + 1).ToString());
        AnimBuild.AnimationState.SetAnimation(0, "animation", false);
        // Plays the build animation once on track 0 at 1.5 times normal speed.
        AnimBuild.timeScale = 1.5f;
    }

    void EventBuild(TrackEntry trackEntry, Spine.Event e)
    {
        // Each known event name plays the matching clip; names not listed are ignored.
        if (e.Data.Name == "drop")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.drop, 1);
        }
        if (e.Data.Name == "drum")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.drum, 1);
        }
        if (e.Data.Name == "hammer")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.hammer, 1);
        }
        if (e.Data.Name == "rb1")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.rb1, 1);
        }
        if (e.Data.Name == "rb2")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.rb2, 1);
        }
        if (e.Data.Name == "rb3")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.rb3, 1);
        }
        if (e.Data.Name == "w1")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.w1, 1);
        }
        if (e.Data.Name == "w2")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.w2, 1);
        }
        if (e.Data.Name == "wrench")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.wrench, 1);
        }
        // The "uisucess" event both plays its sound and starts the result display, so the result
        // appears only when the animation emits it.
        if (e.Data.Name == "uisucess")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.uisucess, 1);
            BuildSucess();
        }
    }

    public void BuildSucess()
    {
        // Killing any running tween first lets a repeated build restart the pop-in from zero
        // scale.
        GunSuccess.transform.DOKill();
        int id = DataController.Ins.LstMaterialData[IdSelect].IdGun;

        GunSuccess.SetActive(true);
        ImgGunSuccess.sprite = LstImgGun[id];
        ImgGunSuccess.SetNativeSize();
        GunSuccess.transform.localScale = Vector3.zero;

        // Scales from zero to 3 on x and y over half a second at a linear rate; z goes to 0.
        GunSuccess.transform.DOScale(new Vector3(3, 3), 0.5f).SetEase(Ease.Linear);
    }

    public void BtnClaim()
    {
        OffGunSuccess();
    }
    /// <summary>
    /// Hiding the group as well as the result returns the screen to the material grid.
    /// </summary>
    public void OffGunSuccess()
    {
        GunSuccess.gameObject.SetActive(false);
        GroupBuild.SetActive(false);
    }
    public void BtnExitOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);

        // With a weapon canvas open, its info and item list are refreshed so a newly unlocked gun
        // shows. Otherwise the home screen's middle and bottom groups are shown again.
        if (CanvasWeapon.Ins)
        {
            CanvasWeapon.Ins.ShowInfoWeapon(CanvasWeapon.Ins.IdWpPick);
            CanvasWeapon.Ins.LoadItemWeapon();
        }
        else
        {
            HomeCtrl.Ins.GroupMid.SetActive(true);
            HomeCtrl.Ins.GroupBot.SetActive(true);

        }
        // CheckAll runs in both cases before this canvas destroys itself.
        HomeCtrl.Ins.CheckAll();
        Destroy(gameObject);
    }
}
