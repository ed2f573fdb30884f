/*
 * Keeps one set of static int values, one per body part of a girl, a boy and a trolley, and swaps
 * the whole set between fixed presets. ChangeToNormal restores the starting values, BillingLayer
 * raises them into a higher band, and SadLayerChange sets a variant. Because the fields are
 * static, every instance shares them, so a preset written by any one object is what all readers
 * see.
 */
using UnityEngine;

public class HeroLayerConstant : MonoBehaviour {
    /// <summary>
    /// These starting values match exactly what ChangeToNormal writes. Several parts share a value
    /// on purpose or by preset, for example Left_Hand_Front and Left_Hand_Palm are both 12, so
    /// their relative order is decided elsewhere.
    /// </summary>
    public static int c_girl_lowerbody = -1,
                      c_girl_torso = 0,
                      c_girl_head_tell = -1,
                      c_girl_head_1 = 1,
                      c_trolley = 0,
                      c_girl_L_hand_1_L = 1,
                      c_girl_R_hand_2_L = 2,
                      c_girl_R_hand_Plam_L = 1,
                      c_girl_L_hand_Plam_L = 1,
                      c_1girl_R_hand_1_R = -5,
                      c_girl_R_hand_2_R = -6,
                      c_girl_R_hand_Plam_R = -6,
                      c_girl_R_hand_Plam_2_R = 2,
                      c_Hero_Boy_Front_Right_Hand_Front = -2,
                      c_Hero_Boy_Front_Right_Hand_Palm = -3,
                      c_Hero_Boy_Front_Right_Hand_Palm1 = 0,
                      c_Hero_Boy_Front_Right_Hand_Palm2 = 0,
                      c_Hero_Boy_Front_Right_Hand_Palm5 = 30,
                      c_Hero_Boy_Front_Left_Hand_Back = 11,
                      c_Hero_Boy_Front_Left_Hand_Front = 12,
                      c_Hero_Boy_Front_Left_Hand_Palm = 12,
                      c_Hero_Boy_Front_Left_Hand_Palm1 = 13,
                      c_Hero_Boy_Front_Left_Hand_Palm1_1 = 14,
                      c_Hero_Boy_Front_Left_Hand_Palm3 = 11,
                      c_Hero_Boy_Front_Left_Hand_Palm4 = 16;
    
    
    
    
    void WalkWithoutTrolly()
    {   	
    }
    
    
    /// <summary>
    /// Does nothing while this object is inactive. Otherwise it may first reset to the normal
    /// preset, then overwrites every hand and trolley field, but not the four lowerbody, torso and
    /// head fields.
    /// </summary>
    void BillingLayer()
    {
		if (gameObject.activeSelf) {
	    	//Fix for Cashier Bill Spin Fix
	        if (Singleton<CashierHandler>.Instance.isCashierBaught())
	        {	
	           // Running the normal reset here matters only for the four body and head fields,
	           // such as c_girl_lowerbody returning to -1 and c_girl_torso to 0. The lines below
	           // overwrite all the others anyway.
	           ChangeToNormal();
	        }
	 
	        // Each value here is its normal value plus 448, so the parts keep their order relative
	        // to each other but move as a block. For example, the trolley goes from 0 to 448 and
	        // Right_Hand_Palm goes from -3 to 445.
	        c_trolley = 448;
	        c_girl_L_hand_1_L = 449;
	        c_girl_R_hand_2_L = 450;
	        c_girl_R_hand_Plam_L = 449;
	        c_girl_L_hand_Plam_L = 449;
	        c_1girl_R_hand_1_R = 443;
	        c_girl_R_hand_2_R = 442;
	        c_girl_R_hand_Plam_R = 442;
	        c_girl_R_hand_Plam_2_R = 450;
	        c_Hero_Boy_Front_Right_Hand_Front = 446;
	        c_Hero_Boy_Front_Right_Hand_Palm = 445;
	        c_Hero_Boy_Front_Right_Hand_Palm1 = 448;
			c_Hero_Boy_Front_Right_Hand_Palm2 = 448;
	        c_Hero_Boy_Front_Right_Hand_Palm5 = 478;
	        c_Hero_Boy_Front_Left_Hand_Back = 459;
	        c_Hero_Boy_Front_Left_Hand_Front = 460;
	        c_Hero_Boy_Front_Left_Hand_Palm = 460;
	        c_Hero_Boy_Front_Left_Hand_Palm1 = 461;
	        c_Hero_Boy_Front_Left_Hand_Palm1_1 = 462;
	        c_Hero_Boy_Front_Left_Hand_Palm3 = 459;
	        c_Hero_Boy_Front_Left_Hand_Palm4 = 464;
		}
    }
    
    void ChangeToNormal()
    {
		// The reset only happens on an active object. Calling it on an inactive instance leaves
		// the shared values unchanged.
		if (gameObject.activeSelf) {
	        c_girl_lowerbody = -1;
	        c_girl_torso = 0;
	        c_girl_head_tell = -1;
	        c_girl_head_1 = 1;
	        c_trolley = 0;
	        c_girl_L_hand_1_L = 1;
	        c_girl_R_hand_2_L = 2;
	        c_girl_R_hand_Plam_L = 1;
	        c_girl_L_hand_Plam_L = 1;
	        c_1girl_R_hand_1_R = -5;
	        c_girl_R_hand_2_R = -6;
	        c_girl_R_hand_Plam_R = -6;
	        c_girl_R_hand_Plam_2_R = 2;
	        c_Hero_Boy_Front_Right_Hand_Front = -2;
	        c_Hero_Boy_Front_Right_Hand_Palm = -3;
	        c_Hero_Boy_Front_Right_Hand_Palm1 = 0;
			c_Hero_Boy_Front_Right_Hand_Palm2 = 0;
	        c_Hero_Boy_Front_Right_Hand_Palm5 = 30;
	        c_Hero_Boy_Front_Left_Hand_Back = 11;
	        c_Hero_Boy_Front_Left_Hand_Front = 12;
	        c_Hero_Boy_Front_Left_Hand_Palm = 12;
	        c_Hero_Boy_Front_Left_Hand_Palm1 = 13;
	        c_Hero_Boy_Front_Left_Hand_Palm1_1 = 14;
	        c_Hero_Boy_Front_Left_Hand_Palm3 = 11;
	        c_Hero_Boy_Front_Left_Hand_Palm4 = 16;
		}
    }
    
    
    /// <summary>
    /// This preset has no activeSelf check, so it applies even from an inactive object. It differs
    /// from normal in the girl's right hand, where hand 2 goes to 2 and the palm goes to 3. It also
    /// puts the boy's five right-hand fields all at 12, level with the left hand's front and palm.
    /// </summary>
    void SadLayerChange()
    {
        c_girl_lowerbody = -1;
        c_girl_torso = 0;
        c_girl_head_tell = -1;
        c_girl_head_1 = 1;
        c_trolley = 0;
        c_girl_L_hand_1_L = 1;
        c_girl_R_hand_2_L = 2;
        c_girl_R_hand_Plam_L = 1;
        c_girl_L_hand_Plam_L = 1;
        c_1girl_R_hand_1_R = -5;
        c_girl_R_hand_2_R = 2;
        c_girl_R_hand_Plam_R = 3;
        c_girl_R_hand_Plam_2_R = 2;
        c_Hero_Boy_Front_Right_Hand_Front = 12;
        c_Hero_Boy_Front_Right_Hand_Palm = 12;
        c_Hero_Boy_Front_Right_Hand_Palm1 = 12;
		c_Hero_Boy_Front_Right_Hand_Palm2 = 12;
        c_Hero_Boy_Front_Right_Hand_Palm5 = 12;
        c_Hero_Boy_Front_Left_Hand_Back = 11;
        c_Hero_Boy_Front_Left_Hand_Front = 12;
        c_Hero_Boy_Front_Left_Hand_Palm = 12;
        c_Hero_Boy_Front_Left_Hand_Palm1 = 13;
        c_Hero_Boy_Front_Left_Hand_Palm1_1 = 14;
        c_Hero_Boy_Front_Left_Hand_Palm3 = 11;
        c_Hero_Boy_Front_Left_Hand_Palm4 = 16;
    }
    
    void FillCartLeftHandLayerChange()
    {
		
    }
}
