/*
 * Spawns ambient butterflies and birds as children and updates them each frame. CustomStart builds
 * both pools over several frames: butterflies from a random choice of two prefabs, birds
 * alternating between two prefabs, and only the first bird marked isBirdonCamera. CustomUpate
 * picks the camera by scene, updates butterflies only while on screen with their Animators on, and
 * updates birds whether or not they are on screen. A static Instance, set in Awake, gives other
 * code access to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdsGenerator : MonoBehaviour
{
    private static BirdsGenerator instance;

    public int maxButterFlys;
    public int maxBirds;
    private List<ButterFly> butterFlyPool = new List<ButterFly>();
    private List<Bird> birdsPool = new List<Bird>();
    public GameObject bird1;
    public GameObject bird2;
    public GameObject butterFly1;
    public GameObject butterFly2;

    /// <summary>
    /// Each Awake overwrites the static, so the last BirdsGenerator to wake becomes Instance.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    public static BirdsGenerator Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Must be run with StartCoroutine. Waiting for the end of each frame spreads the
    /// instantiations, so CustomUpate may see partly filled pools.
    /// </summary>
    public IEnumerator CustomStart()
    {
        for (int i = 0; i < maxButterFlys; i++)
        {
            // The integer Random.Range excludes its upper bound, so id is 0 or 1.
            int id = Random.Range(0, 2);
            GameObject butterfly;
            if (id == 0)
            {
                butterfly = Instantiate(butterFly1);
            }
            else
            {
                butterfly = Instantiate(butterFly2);
            }
            butterfly.transform.parent = this.transform;
            butterFlyPool.Add(butterfly.GetComponent<ButterFly>());

            // Indexing by i assumes the pool was empty when CustomStart began, so that element i
            // is the one just added.
            butterFlyPool[i].CustomStart();

            yield return new WaitForEndOfFrame();
        }
        int count = 0;
        for (int i = 0; i < maxBirds; i++)
        {
            GameObject bird;
            // Even indices use bird1 and odd indices use bird2.
            if (i % 2 == 0)
            {
                bird = Instantiate(bird1);
            }
            else
            {
                bird = Instantiate(bird2);
            }
            count++;
            bird.transform.parent = this.transform;
            birdsPool.Add(bird.GetComponent<Bird>());
            // count always equals i + 1 here, so only the first bird is flagged as on camera.
            if (count == 1)
            {
                birdsPool[i].isBirdonCamera = true;
            }
            else
            {
                birdsPool[i].isBirdonCamera = false;
            }
            birdsPool[i].CustomStart();
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// The Friends scene checks FriendsCameraController.mainCamera, other scenes check
    /// CameraController.mainCamera; while that camera is null nothing is updated. The two branches
    /// otherwise match.
    /// </summary>
    public void CustomUpate()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            for (int i = 0; i < butterFlyPool.Count; i++)
            {
                GameObject go = butterFlyPool[i].gameObject;
                if (FriendsCameraController.mainCamera != null)
                {
                    bool isOnScreen = Util.isOnScreen(go.transform.position);
                    // An off-screen butterfly has its Animators turned off and skips CustomUpdate,
                    // so it stays frozen until it is back on screen.
                    if (isOnScreen)
                    {
                        Animator[] anims = butterFlyPool[i].animators;
                        if (anims != null)
                        {
                            for (int l = 0; l < anims.Length; l++)
                            {
                                anims[l].enabled = true;
                            }
                        }
                        butterFlyPool[i].CustomUpdate();
                    }
                    else
                    {
                        Animator[] anims = butterFlyPool[i].animators;
                        if (anims != null)
                        {
                            for (int l = 0; l < anims.Length; l++)
                            {
                                anims[l].enabled = false;
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < birdsPool.Count; i++)
            {
                GameObject go = birdsPool[i].gameObject;
                if (FriendsCameraController.mainCamera != null)
                {
                    bool isOnScreen = Util.isOnScreen(go.transform.position);
                    // Birds are updated every frame whether or not they are on screen.
                    birdsPool[i].CustomUpdate();
                }
            }
        }
        else
        {
            for (int i = 0; i < butterFlyPool.Count; i++)
            {
                GameObject go = butterFlyPool[i].gameObject;
                if (CameraController.mainCamera != null)
                {
                    bool isOnScreen = Util.isOnScreen(go.transform.position);
                    if (isOnScreen)
                    {
                        Animator[] anims = butterFlyPool[i].animators;
                        if (anims != null)
                        {
                            for (int l = 0; l < anims.Length; l++)
                            {
                                anims[l].enabled = true;
                            }
                        }
                        butterFlyPool[i].CustomUpdate();
                    }
                    else
                    {
                        Animator[] anims = butterFlyPool[i].animators;
                        if (anims != null)
                        {
                            for (int l = 0; l < anims.Length; l++)
                            {
                                anims[l].enabled = false;
                            }
                        }

                    }
                }
            }

            for (int i = 0; i < birdsPool.Count; i++)
            {
                GameObject go = birdsPool[i].gameObject;
                if (CameraController.mainCamera != null)
                {
                    bool isOnScreen = Util.isOnScreen(go.transform.position);
                    birdsPool[i].CustomUpdate();
                }
            }
        }
    }
}
