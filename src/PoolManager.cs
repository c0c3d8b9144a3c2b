/*
 * Pools reusable objects under parent transforms, so bullets, items, effects and materials are
 * reactivated instead of created each time. Each prefab list is paired by index with a list of
 * group transforms, such as LstBullE[i] with LstGBullE[i]. A Creat method takes an index and
 * reactivates the first inactive child of that group. When no child is free, it instantiates the
 * prefab at that index and parents it under the group. Groups grow but never shrink, and
 * RecycleAll deactivates the children of the listed groups whenever the manager is enabled. Player
 * bullets use a separate list searched by PlayerBullet.Id.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts call through it, for example PlayerBullet for its hit effect.
    /// </summary>
    public static PoolManager Ins;

    public List<GameObject> LstBullP;

    public List<Transform> LstGBullP;

    public List<GameObject> LstBullE;

    public List<Transform> LstGBullE;

    public List<GameObject> LstItem;

    public List<Transform> LstGItem;
    
    public List<Transform> LstTrns;

    public List<GameObject> LstEff;
    public List<Transform> LstTrnsEff;

    public List<GameObject> LstEffGun;
    public List<Transform> LstTrnsEffGun;
    
    public List<GameObject> LstEffEnemy;
    public List<Transform> LstTrnsEffEnemy;
    

    public List<GameObject> LstMaterial;
    public List<Transform> LstTrnsMaterial;
    public GameObject Nade;
    public Transform GNade;
    
    public GameObject TxtExp;

    private void Awake()
    {
        Ins = this;
    }

    /// <summary>
    /// Each time the manager is enabled, all listed pool children are switched off, so each one is
    /// free for reuse.
    /// </summary>
    private void OnEnable()
    {
        RecycleAll();
    }

    /// <summary>
    /// Walks each group in LstGBullP, LstGBullE, LstGItem, LstTrnsEff, LstTrnsEffGun,
    /// LstTrnsEffEnemy and LstTrnsMaterial, plus GNade, and deactivates their children. An empty
    /// list is simply skipped. BulletPlayerPool is handled by Recycle instead.
    /// </summary>
    public void RecycleAll()
    {
        for (int i = 0; i < LstGBullP.Count; i++)
        {
            for (int j = 0; j < LstGBullP[i].childCount; j++)
            {
                LstGBullP[i].GetChild(j).gameObject.SetActive(false);
            }

        }

        for (int i = 0; i < LstGBullE.Count; i++)
        {
            for (int j = 0; j < LstGBullE[i].childCount; j++)
            {
                LstGBullE[i].GetChild(j).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < LstGItem.Count; i++)
        {
            for (int j = 0; j < LstGItem[i].childCount; j++)
            {
                LstGItem[i].GetChild(j).gameObject.SetActive(false);
            }

        }

        for (int i = 0; i < LstTrnsEff.Count; i++)
        {
            for (int j = 0; j < LstTrnsEff[i].childCount; j++)
            {
                LstTrnsEff[i].GetChild(j).gameObject.SetActive(false);
            }

        }
        for (int i = 0; i < LstTrnsEffGun.Count; i++)
        {
            for (int j = 0; j < LstTrnsEffGun[i].childCount; j++)
            {
                LstTrnsEffGun[i].GetChild(j).gameObject.SetActive(false);
            }

        }
        
        for (int i = 0; i < LstTrnsEffEnemy.Count; i++)
        {
            for (int j = 0; j < LstTrnsEffEnemy[i].childCount; j++)
            {
                LstTrnsEffEnemy[i].GetChild(j).gameObject.SetActive(false);
            }

        }

        for (int i = 0; i < LstTrnsMaterial.Count; i++)
        {
            for (int j = 0; j < LstTrnsMaterial[i].childCount; j++)
            {
                LstTrnsMaterial[i].GetChild(j).gameObject.SetActive(false);
            }
            
        }
        for (int i = 0; i < GNade.childCount; i++)
        {
            GNade.GetChild(i).gameObject.SetActive(false);
            
        }
    }
    /// <summary>
    /// Generic fetch. It returns the first inactive child of group, moved to pos before
    /// SetActive(true) so that OnEnable code sees the new position. With no free child, it
    /// instantiates prefab at pos with this manager's rotation and parents it under group. pos
    /// defaults to (0, 0).
    /// </summary>
    public GameObject GetObj(GameObject prefab, Transform group, Vector2 pos = new Vector2())
    {
        GameObject obj = null;

        for (int i = 0; i < group.childCount; i++)
        {
            Transform child = group.GetChild(i);

            if (child.gameObject.activeSelf == false)
            {
                obj = child.gameObject;
                obj.transform.position = pos;
                obj.SetActive(true);

                // Stopping at the first match means earlier children are reused first.
                break;
            }
        }

        if (obj == null)
        {
            obj = Instantiate(prefab, pos, transform.rotation).gameObject;
            obj.transform.SetParent(group);
         
            obj.name = obj.name;
        }

        return obj;
    }
    
    /// <summary>
    /// Player bullet from the pair LstBullP[id] and LstGBullP[id]. The rotation, given as Euler
    /// angles, is applied after activation.
    /// </summary>
    public void CreatBullP(int id, Vector2 pos, Vector3 rot)
    {
        var obj = GetObj(LstBullP[id], LstGBullP[id], pos);
        obj.transform.position = pos;
        obj.transform.rotation = Quaternion.Euler(rot);
    }

    /// <summary>
    /// Enemy bullet fetch. Unlike GetObj, the object is activated before it is moved, so anything
    /// running on enable sees its previous position and rotation. Afterwards it receives dmg, its
    /// Trail object is switched back on if it has one, and velocity is copied only when IsFollow is
    /// set.
    /// </summary>
    public void CreatBullE(int id, Vector2 pos, Quaternion rot, float dmg, int sideEffect = 0, float timeSE = 0, Vector3 velocity = new Vector3())
    { 
        GameObject obj = null;

        for (int i = 0; i < LstGBullE[id].transform.childCount; i++)
        {
            Transform child = LstGBullE[id].transform.GetChild(i);

            if (child.gameObject.activeSelf == false)
            {
                obj = child.gameObject;
                obj.SetActive(true);

                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(LstBullE[id]).gameObject;
            obj.transform.SetParent(LstGBullE[id]);   
            obj.name = obj.name;
        }
        obj.transform.position = pos;
        obj.transform.rotation = rot;
        obj.GetComponent<BulletE>().Dmg = dmg;
        if (obj.GetComponent<BulletE>().Trail)
        {
            obj.GetComponent<BulletE>().Trail.gameObject.SetActive(true);    
        }
       
        // velocity defaults to zero when the caller omits it.
        if (obj.GetComponent<BulletE>().IsFollow)
        {
            obj.GetComponent<BulletE>().Velocity = velocity;    
        }
    }
    
    /// <summary>
    /// Same reuse and damage setup as CreatBullE without the trail and velocity steps, but it
    /// returns the object so the caller can configure it further.
    /// </summary>
    public GameObject BullE(int id, Vector2 pos, Quaternion rot, float dmg)
    { 
        GameObject obj = null;

        for (int i = 0; i < LstGBullE[id].transform.childCount; i++)
        {
            Transform child = LstGBullE[id].transform.GetChild(i);

            if (child.gameObject.activeSelf == false)
            {
                obj = child.gameObject;
                obj.SetActive(true);

                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(LstBullE[id]).gameObject;
            obj.transform.SetParent(LstGBullE[id]);   
            obj.name = obj.name;
        }
        obj.transform.position = pos;
        obj.transform.rotation = rot;
        obj.GetComponent<BulletE>().Dmg = dmg;
        
       
        return obj;
    }
    
    /// <summary>
    /// Item pool at index id. The item is activated first and then moved to pos, keeping its
    /// previous rotation.
    /// </summary>
    public void CreatItemNew(int id, Vector2 pos)
    {
        GameObject obj = null;

        for (int i = 0; i < LstGItem[id].transform.childCount; i++)
        {
            Transform child = LstGItem[id].transform.GetChild(i);

            if (child.gameObject.activeSelf == false)
            {
                obj = child.gameObject;
                obj.SetActive(true);

                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(LstItem[id]).gameObject;
            obj.transform.SetParent(LstGItem[id]);
            
            obj.name = obj.name;
        }

        obj.transform.position = pos;
    }
    
    /// <summary>
    /// Effect pool: finds an inactive child of LstTrnsEff[id] or instantiates LstEff[id], then sets
    /// position and Euler rotation. rot defaults to zero, which gives the identity rotation.
    /// </summary>
    public void CreatEffNew(int id, Vector2 pos, Vector3 rot = new Vector3())
    {
        GameObject obj = null;

        for (int i = 0; i < LstTrnsEff[id].transform.childCount; i++)
        {
            Transform child = LstTrnsEff[id].transform.GetChild(i);

            if (child.gameObject.activeSelf == false)
            {
                obj = child.gameObject;
                obj.SetActive(true);

                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(LstEff[id]).gameObject;
            obj.transform.SetParent(LstTrnsEff[id]);
            
            obj.name = obj.name;
        }

        obj.transform.position = pos;
        obj.transform.rotation = Quaternion.Euler(rot);
    }
    /// <summary>
    /// Same as CreatEffNew but for the LstEffGun and LstTrnsEffGun pair.
    /// </summary>
    public void CreatEffGun(int id, Vector2 pos, Vector3 rot = new Vector3())
    {
        GameObject obj = null;

        for (int i = 0; i < LstTrnsEffGun[id].transform.childCount; i++)
        {
            Transform child = LstTrnsEffGun[id].transform.GetChild(i);

            if (child.gameObject.activeSelf == false)
            {
                obj = child.gameObject;

                obj.SetActive(true);

                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(LstEffGun[id]).gameObject;
            obj.transform.SetParent(LstTrnsEffGun[id]);
            
            obj.name = obj.name;
        }

        obj.transform.position = pos;
        obj.transform.rotation = Quaternion.Euler(rot);
    }
    
    /// <summary>
    /// Enemy effect pool. Only the position is set; rotation stays as it was last used.
    /// </summary>
    public void CreatEffEnemy(int id, Vector2 pos)
    {
        GameObject obj = null;

        for (int i = 0; i < LstTrnsEffEnemy[id].transform.childCount; i++)
        {
            Transform child = LstTrnsEffEnemy[id].transform.GetChild(i);

            if (child.gameObject.activeSelf == false)
            {
                obj = child.gameObject;
                obj.SetActive(true);

                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(LstEffEnemy[id]).gameObject;
            obj.transform.SetParent(LstTrnsEffEnemy[id]);
            
            obj.name = obj.name;
        }

        obj.transform.position = pos;
    }
    

    /// <summary>
    /// Material pool; like CreatEffEnemy, it sets only the position.
    /// </summary>
    public void CreatMaterial(int id, Vector2 pos)
    {
        GameObject obj = null;

        for (int i = 0; i < LstTrnsMaterial[id].transform.childCount; i++)
        {
            Transform child = LstTrnsMaterial[id].transform.GetChild(i);

            if (child.gameObject.activeSelf == false)
            {
                obj = child.gameObject;
                obj.SetActive(true);

                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(LstMaterial[id]).gameObject;
            obj.transform.SetParent(LstTrnsMaterial[id]);
            
            obj.name = obj.name;
        }

        obj.transform.position = pos;
    }
    
    ///////////PlayerBullet
    
    public List<PlayerBullet> BulletPlayerPrefab;
    /// <summary>
    /// Several Ids can share this one list because GetPlayerBullet matches on Id.
    /// </summary>
    public List<PlayerBullet> BulletPlayerPool;

    /// <summary>
    /// Deactivates every bullet in BulletPlayerPool, which cancels their timers and clears their
    /// trails through PlayerBullet.OnDisable.
    /// </summary>
    public void Recycle()
    {
     
        for (int i = 0; i < BulletPlayerPool.Count; i++)
        {
            BulletPlayerPool[i].gameObject.SetActive(false);
            
        }
    }

    /// <summary>
    /// Searches BulletPlayerPool for an inactive bullet with the requested Id and moves it before
    /// activation, so SetData and the trail clear in OnEnable happen at the new spot. Otherwise it
    /// instantiates BulletPlayerPrefab[id] at pos under this manager. Instantiating an active
    /// prefab also runs OnEnable, so a new bullet reads its stats straight away.
    /// </summary>
    public PlayerBullet GetPlayerBullet(int id, Vector2 pos = new Vector2())
    {
        PlayerBullet bullet = null;

        for (int i = 0; i < BulletPlayerPool.Count; i++)
        {
            if (BulletPlayerPool[i].gameObject.activeSelf == false && BulletPlayerPool[i].Id == id)
            {
                bullet = BulletPlayerPool[i];
                bullet.transform.position = pos;
                bullet.gameObject.SetActive(true);

                break;
            }
        }

        if (bullet == null)
        {
            bullet = Instantiate(BulletPlayerPrefab[id],pos, transform.rotation);
            bullet.transform.SetParent(transform);
            
            bullet.name = bullet.name;
        }

        return bullet;
    }
}
