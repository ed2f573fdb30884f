/*
 * A scene singleton that spawns dog or cat PetController instances as its own children. On the map
 * scene, pet data comes from Inventory; in any other scene it comes from FriendsMapInfo. If no
 * record exists, a new PetData is created and added to that list before spawning, so later calls
 * reuse it. Every spawn is instantiated from the prefab, given the source position and the data,
 * parented here and scaled to 0.4. In non-map scenes, an existing record is forced to HUNGRY
 * first.
 */
using UnityEngine;

public class PetManager : MonoBehaviour {

    public static int XP_QTY_FOR_DOG = 1;
    public static int MILK_QTY_FOR_DOG = 1;

    public static int PetUnlockLevel = 3;
    /// <summary>
    /// Assigned in Awake. Instance is null before that, and if several managers exist, the last one
    /// to wake wins.
    /// </summary>
    private static PetManager instance;
    public static bool isPetHelpShowing;

    public static PetManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public PetController petDog;
    public PetController petCat;

    /// <summary>
    /// Returns the new controller. Each call instantiates a new object, even when the pet already
    /// has data.
    /// </summary>
    public PetController unlockPet(Pet pet, Vector3 sourcePostion)
    {
        // The scene name decides the data source: the player's Inventory on the map scene,
        // FriendsMapInfo elsewhere.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            // Any value other than DOG uses the cat prefab.
            if (pet == Pet.DOG)
            {
                PetController inst=null;
                PetData petData = Inventory.Instance.isPetAvailable(pet);
                // Null means this pet has no record yet. Adding one here prevents a duplicate
                // record on the next unlock.
                if (petData == null)
                {
                    petData = new PetData(pet);
                    Inventory.Instance.pets.Add(petData);
                    inst = GameObject.Instantiate(petDog);
                    // sourcePostion is assigned directly and is also passed to setData.
                    inst.sourcePostion = sourcePostion;
                    inst.setData(petData, sourcePostion);
                    // Setting transform.parent keeps the world position, and the 0.4 scale that
                    // follows is relative to this manager.
                    inst.transform.parent = transform;
                    inst.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else
                {

                    inst = GameObject.Instantiate(petDog);
                    inst.sourcePostion = sourcePostion;
                    inst.setData(petData, sourcePostion);
                    inst.transform.parent = transform;
                    inst.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                return inst;
            }
            else
            {
                PetController inst=null;
                PetData petData = Inventory.Instance.isPetAvailable(pet);
                if (petData == null)
                {
                    petData = new PetData(pet);
                    Inventory.Instance.pets.Add(petData);
                    inst = GameObject.Instantiate(petCat);
                    inst.sourcePostion = sourcePostion;
                    inst.setData(petData, sourcePostion);
                    inst.transform.parent = transform;
                    inst.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else{
                    inst = GameObject.Instantiate(petCat);
                    inst.sourcePostion = sourcePostion;
                    inst.setData(petData,sourcePostion);
                    inst.transform.parent = transform;
                    inst.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                return inst;
            }    
        }
        else
        {
           if (pet == Pet.DOG)
            {
                PetController inst = null;
                // Outside the map scene, records are read from and added to FriendsMapInfo instead
                // of Inventory.
                PetData petData = FriendsMapInfo.Instance.isPetAvailable(pet);
                if (petData == null)
                {
                    petData = new PetData(pet);
                    FriendsMapInfo.Instance.pets.Add(petData);
                    inst = GameObject.Instantiate(petDog);
                    inst.sourcePostion = sourcePostion;
                    inst.setData(petData, sourcePostion);
                    inst.transform.parent = transform;
                    inst.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else
                {

                    inst = GameObject.Instantiate(petDog);
                    inst.sourcePostion = sourcePostion;
                    // This changes the stored friend-map record itself on every spawn. The
                    // Inventory branch leaves the state unchanged.
                    petData.State = PetState.HUNGRY;
                    inst.setData(petData, sourcePostion);
                    inst.transform.parent = transform;
                    inst.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                return inst;
            }
            else
            {
                PetController inst = null;
                PetData petData = FriendsMapInfo.Instance.isPetAvailable(pet);
                if (petData == null)
                {
                    petData = new PetData(pet);
                    FriendsMapInfo.Instance.pets.Add(petData);
                    inst = GameObject.Instantiate(petCat);
                    inst.sourcePostion = sourcePostion;
                    inst.setData(petData, sourcePostion);
                    inst.transform.parent = transform;
                    inst.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else
                {
                    inst = GameObject.Instantiate(petCat);
                    inst.sourcePostion = sourcePostion;
                    // The cat branch matches the dog branch: an existing friend-map record is
                    // reset to HUNGRY before setData.
                    petData.State = PetState.HUNGRY;
                    inst.setData(petData, sourcePostion);
                    inst.transform.parent = transform;
                    inst.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                return inst;
            }
        }
       
    }

}
