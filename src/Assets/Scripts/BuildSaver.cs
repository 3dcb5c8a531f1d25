/*
 * Keeps placed buildings in a fixed-size ring of Build slots and stores them in PlayerPrefs under
 * keys made of "bd", the slot index and a field suffix. AddBuild advances currentNum and
 * overwrites that slot with the object's type, pose and optional LootItem. A slot typed Fists
 * counts as empty. SaveAllBuilds writes every slot, and LoadAllBuilds instantiates prefabs from
 * those keys and feeds them back through AddBuild. Update triggers the load once, on the eleventh
 * frame this component updates.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One slot: item type, position x y z, Euler angles a b c, the scene object, and its loot source
/// if any.
/// </summary>
[System.Serializable]
public class Build
{
    public ItemType it;
    public float x;
    public float y;
    public float z;
    public float a;
    public float b;
    public float c;
    public LootItem lootM;
    public ItemType [] typeM;
    public int [] countM;
    public int Length;
    public GameObject G_O;
}
public class BuildSaver : MonoBehaviour
{
    static private BuildSaver _instance;
 

    /// <summary>
    /// The array length fixes how many placements are kept and how many key sets are saved.
    /// </summary>
    public Build [] builds;

    /// <summary>
    /// Index of the most recently written slot. AddBuild increments it first, so after a reset to 0
    /// the next build lands in slot 1.
    /// </summary>
    public int currentNum;

    private int k = 0;
	
	private GameObject g;

    /// <summary>
    /// Finds the scene's BuildSaver, or creates a GameObject carrying one if none exists.
    /// </summary>
    public static BuildSaver Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<BuildSaver>();

				if (_instance == null)
				{
					GameObject instance = new GameObject("BuildSaver");
					_instance = instance.AddComponent<BuildSaver>();
				}
			}

			return _instance;
		}
	}

    /// <summary>
    /// Example with 4 slots and currentNum 3: it becomes 4, wraps to 0, and slot 0 is overwritten,
    /// losing the oldest placement.
    /// </summary>
    public void AddBuild(ItemType it, Transform tr)
    {
        currentNum++;
        if (currentNum >= builds.Length)
        {
            currentNum = 0;
        }
        builds[currentNum].it = it;
        builds[currentNum].x = tr.position.x;
        builds[currentNum].y = tr.position.y;
        builds[currentNum].z = tr.position.z;
        builds[currentNum].a = tr.rotation.eulerAngles.x;
        builds[currentNum].b = tr.rotation.eulerAngles.y;
        builds[currentNum].c = tr.rotation.eulerAngles.z;
        builds[currentNum].G_O = tr.gameObject;
       
        if(tr.GetComponent<LootItem>())
        {
            builds[currentNum].lootM = tr.GetComponent<LootItem>();
        }
        else
        {
            builds[currentNum].lootM = null;
        }
    }
    /// <summary>
    /// Marks every slot holding this object as empty. The next SaveAllBuilds then writes Fists as
    /// its type, and LoadAllBuilds skips it.
    /// </summary>
    public void ClearBuild(GameObject target2destroy)
    {
        for (int i = 0; i < builds.Length; ++i)
        {
            if (builds[i].G_O == target2destroy)
            {
                builds[i].it = ItemType.Fists;
            }
        }
    }
    /// <summary>
    /// The type key is deleted for every slot. Pose and loot keys are deleted only for slots whose
    /// in-memory type is not Fists, and loot keys are counted from the current whatToLoot, so what
    /// gets removed follows memory rather than what was saved.
    /// </summary>
    public void ClearAllBuilds()
    {

        for (int i = 0; i < builds.Length; ++i)
        {
            PlayerPrefs.DeleteKey("bd" + i.ToString() + "t");
            if (builds[i].it != ItemType.Fists)
            {
                PlayerPrefs.DeleteKey("bd" + i.ToString() + "x");
                PlayerPrefs.DeleteKey("bd" + i.ToString() + "y");
                PlayerPrefs.DeleteKey("bd" + i.ToString() + "z");
                PlayerPrefs.DeleteKey("bd" + i.ToString() + "a");
                PlayerPrefs.DeleteKey("bd" + i.ToString() + "b");
                PlayerPrefs.DeleteKey("bd" + i.ToString() + "c");
                if (builds[i].lootM != null)
                {
                    PlayerPrefs.DeleteKey("bd" + i.ToString() + "Lenght");
                    for (int k = 0; k < builds[i].lootM.whatToLoot.Count; ++k)
                    {
                        PlayerPrefs.DeleteKey("bd" + i.ToString() + "type" + k.ToString());
                        PlayerPrefs.DeleteKey("bd" + i.ToString() + "count" + k.ToString());
                    }

                   
                }
            }
        }
    }
    /// <summary>
    /// Pose is read from G_O's current transform, not the values taken in AddBuild, so buildings
    /// moved since placement are saved where they stand. Loot builds also store the list length
    /// under "Lenght" and a type and count key for each entry.
    /// </summary>
    public void SaveAllBuilds()
    {
        for (int i = 0; i < builds.Length; ++i)
        {
            PlayerPrefs.SetString("bd" + i.ToString() + "t", builds[i].it.ToString());
            if (builds[i].it != ItemType.Fists)
            {
                PlayerPrefs.SetFloat("bd" + i.ToString() + "x", builds[i].G_O.transform.position.x);
                PlayerPrefs.SetFloat("bd" + i.ToString() + "y", builds[i].G_O.transform.position.y);
                PlayerPrefs.SetFloat("bd" + i.ToString() + "z", builds[i].G_O.transform.position.z);
                PlayerPrefs.SetFloat("bd" + i.ToString() + "a", builds[i].G_O.transform.rotation.eulerAngles.x);
                PlayerPrefs.SetFloat("bd" + i.ToString() + "b", builds[i].G_O.transform.rotation.eulerAngles.y);
                PlayerPrefs.SetFloat("bd" + i.ToString() + "c", builds[i].G_O.transform.rotation.eulerAngles.z);
                if (builds[i].lootM != null)
                {
                    //дополнительно сохраняем, если лутомёт
                    PlayerPrefs.SetInt("bd" + i.ToString() + "Lenght", builds[i].lootM.whatToLoot.Count);
                    for (int k = 0; k < builds[i].lootM.whatToLoot.Count; ++k)
                    {
                        PlayerPrefs.SetString("bd" + i.ToString() + "type" + k.ToString(), builds[i].lootM.whatToLoot[k].type.ToString());
                        PlayerPrefs.SetInt("bd" + i.ToString() + "count" + k.ToString(), builds[i].lootM.whatToLoot[k].count);

                    }
                }
            }
        }
        StartCoroutine(GameController.Instance.offsave());
        PlayerPrefs.SetInt("currentNum", currentNum);
    }
    /// <summary>
    /// currentNum restarts at 0, and each non-empty saved slot goes through AddBuild, so slots are
    /// packed from slot 1 upward. Example: saved slots 0 and 2 reload into slots 1 and 2.
    /// </summary>
    public void LoadAllBuilds()
    {
    	currentNum = PlayerPrefs.HasKey ("currentNum") ? PlayerPrefs.GetInt ("currentNum") : 0;	
        currentNum = 0;
        for (int i = 0; i < builds.Length; ++i)
        {
            if (PlayerPrefs.HasKey("bd" + i.ToString() + "t") && PlayerPrefs.GetString("bd" + i.ToString() + "t") != ItemType.Fists.ToString())
            {
                //если не пустой
                GameObject g = Instantiate(ItemsSetup.Instance.GetPrefab(PlayerPrefs.GetString("bd" + i.ToString() + "t")),
                    new Vector3(PlayerPrefs.GetFloat("bd" + i.ToString() + "x"), PlayerPrefs.GetFloat("bd" + i.ToString() + "y"), PlayerPrefs.GetFloat("bd" + i.ToString() + "z")),
                    Quaternion.Euler(PlayerPrefs.GetFloat("bd" + i.ToString() + "a"), PlayerPrefs.GetFloat("bd" + i.ToString() + "b"), PlayerPrefs.GetFloat("bd" + i.ToString() + "c")));
                AddBuild(ItemsSetup.Instance.GetType(PlayerPrefs.GetString("bd" + i.ToString() + "t")), g.transform);

                // Runs after AddBuild, so lootM already points at this LootItem. The saved list
                // replaces whatToLoot, with a missing length read as 0, a missing type read as
                // "None" and a missing count read as 0.
                if (g.GetComponent<LootItem>())
                {
                    int length = PlayerPrefs.GetInt("bd" + i.ToString() + "Lenght", 0);
                    LootItem loot = g.GetComponent<LootItem>();
                    loot.whatToLoot = new List<CraftingIngredient>();
                    loot.own = true;
                    for (int j = 0; j < length; ++j)
                    {
                        loot.whatToLoot.Add(new CraftingIngredient());
                        loot.whatToLoot[j] = new CraftingIngredient();
                        loot.whatToLoot[j].type = ItemsSetup.Instance.GetType(PlayerPrefs.GetString("bd" + i.ToString() + "type" + j.ToString(), "None"));
                        loot.whatToLoot[j].count = PlayerPrefs.GetInt("bd" + i.ToString() + "count" + j.ToString(), 0);

                    }
                }
            }
        }
    }
    /// <summary>
    /// k counts frames up to 10, then is set to 20 so LoadAllBuilds runs only once.
    /// </summary>
    void Update()
    {
        if(k<10)
        {
            k++;
        }
        else if(k==10)
        {
            k=20;
          LoadAllBuilds();  
        }
    }
}
