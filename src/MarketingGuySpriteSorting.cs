/*
 * Keeps the body parts of an animated character layered correctly against the scene each frame.
 * Update computes one base SortingOrder from the character's position and adds a fixed offset for
 * each sprite. The parts therefore keep their order among themselves while the whole figure moves
 * in front of or behind other objects. On the map and friends scenes the base comes from the tile
 * under the character; in any other scene it comes from screen height.
 */
using UnityEngine;
using System;
using IsoTools;

public class MarketingGuySpriteSorting : MonoBehaviour
{
    /// <summary>
    /// Recomputed on every Update, so a value set in the Inspector is overwritten on the first
    /// frame.
    /// </summary>
    public int SortingOrder;

    public SpriteRenderer Marketing_guy_Head;
    public SpriteRenderer Marketing_guy_L_Eye;
    public SpriteRenderer Marketing_guy_R_Eye;
    public SpriteRenderer Marketing_guy_Body;
    public SpriteRenderer Marketing_guy_R_leg_U;
    public SpriteRenderer Marketing_guy_L_leg_U;
    public SpriteRenderer Marketing_guy_L_leg_L;
    public SpriteRenderer Marketing_guy_R_leg_L;
    public SpriteRenderer Marketing_guy_R_Hand_U;
    public SpriteRenderer Marketing_guy_R_Hand_L;
    public SpriteRenderer Marketing_guy_R_Hand_Palm;
    public SpriteRenderer Marketing_guy_Bag;
    public SpriteRenderer Marketing_guy_L_Hand_U;
    public SpriteRenderer Marketing_guy_L_Hand_L;
    public SpriteRenderer Marketing_guy_L_Hand_Palm;
    public SpriteRenderer shaddow;

    /// <summary>
    /// Offsets added to the base order, where a larger value draws on top. With a base of 100, the
    /// eyes get 105 over the head at 100, and the left palm gets 90, behind the body at 95.
    /// </summary>
    private const int c_Marketing_guy_Head = 0 ;
    private const int c_Marketing_guy_L_Eye = 5 ;
    private const int c_Marketing_guy_R_Eye = 5 ;
    private const int c_Marketing_guy_Body = -5 ;
    private const int c_Marketing_guy_R_leg_U = -6 ;
    private const int c_Marketing_guy_L_leg_U = -9 ;
    private const int c_Marketing_guy_L_leg_L = 0 ;
    private const int c_Marketing_guy_R_leg_L = 0 ;
    private const int c_Marketing_guy_R_Hand_U = 0 ;
    private const int c_Marketing_guy_R_Hand_L = 10 ;
    private const int c_Marketing_guy_R_Hand_Palm = 9 ;
    private const int c_Marketing_guy_Bag = 2 ;
    private const int c_Marketing_guy_L_Hand_U = -8 ;
    private const int c_Marketing_guy_L_Hand_L = -7 ;
    private const int c_Marketing_guy_L_Hand_Palm = -10 ;

    void Update()
    {        
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            Vector3 IsoPostion = new Vector3(); 
            // Converts the point half a unit below the transform, so the tile is picked near the
            // character's feet rather than at its pivot.
            IsoPostion = IsoWorld.Instance.ScreenToIso(this.transform.position-new Vector3(0f,0.5f,0f));

            Vector3 localPos = new Vector3();
            int x = Mathf.RoundToInt(IsoPostion.x);
            int y = Mathf.RoundToInt(IsoPostion.y);
    
            // The rounded coordinates index MapInfo.tileIndex directly, so the character must
            // stand over a tile inside that array or the lookup throws.
            localPos.y = Util.getLayerValue(MapInfo.tileIndex[x,y],1);

          
            // The cast truncates: a layer value of 12.6 gives 50.4, which becomes 50.
            SortingOrder = (int)(localPos.y*4f)  ;
        }
        else
        {
            // Lower on screen means a higher order, drawn in front: y = 0.5 gives -500, and y =
            // -0.25 gives 250.
            SortingOrder = Mathf.RoundToInt(transform.position.y * -1000);

        }

        Marketing_guy_Head.sortingOrder = SortingOrder + c_Marketing_guy_Head;
        Marketing_guy_L_Eye.sortingOrder = SortingOrder + c_Marketing_guy_L_Eye;
        Marketing_guy_R_Eye.sortingOrder = SortingOrder + c_Marketing_guy_R_Eye;
        Marketing_guy_Body.sortingOrder = SortingOrder + c_Marketing_guy_Body;
        Marketing_guy_R_leg_U.sortingOrder = SortingOrder + c_Marketing_guy_R_leg_U;
        Marketing_guy_L_leg_U.sortingOrder = SortingOrder + c_Marketing_guy_L_leg_U;
        Marketing_guy_L_leg_L.sortingOrder = SortingOrder + c_Marketing_guy_L_leg_L;
        Marketing_guy_R_leg_L.sortingOrder = SortingOrder + c_Marketing_guy_R_leg_L;
        Marketing_guy_R_Hand_U.sortingOrder = SortingOrder + c_Marketing_guy_R_Hand_U;
        Marketing_guy_R_Hand_L.sortingOrder = SortingOrder + c_Marketing_guy_R_Hand_L;
        Marketing_guy_R_Hand_Palm.sortingOrder = SortingOrder + c_Marketing_guy_R_Hand_Palm;
        Marketing_guy_Bag.sortingOrder = SortingOrder + c_Marketing_guy_Bag;
        Marketing_guy_L_Hand_U.sortingOrder = SortingOrder + c_Marketing_guy_L_Hand_U;
        Marketing_guy_L_Hand_L.sortingOrder = SortingOrder + c_Marketing_guy_L_Hand_L;
        Marketing_guy_L_Hand_Palm.sortingOrder = SortingOrder + c_Marketing_guy_L_Hand_Palm;
        // The shadow reuses the left palm's offset, so it shares that sprite's order.
        shaddow.sortingOrder = SortingOrder + c_Marketing_guy_L_Hand_Palm;
    }
}
