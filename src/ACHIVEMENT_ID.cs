/// <summary>
/// Lists achievement identifiers with implicit values: NONE is 0 and Smart_Seller is 1. Inserting
/// or reordering members changes every later number, so any stored number would then point to a
/// different achievement.
/// </summary>
public enum ACHIVEMENT_ID
{
	NONE,

	Smart_Seller,
	Ultimate_Harvester,
	Apple_Tycoon,
	The_Milk_Man,
	King_of_Cream,
	Tasty_Bite,
	Cookie_Lover,
	Butter_king,
	PopCorn_Magician,
	Strawbery_Farmer,
	Bakers_Dream,
	Style_Icon,
	Delicious_surprise,
	Burger_Mania,
	Sandwitch_Spot,
	Crunchy_Nachos,
	Frozen_King,
	Frozen_Treat,
	Yogurt_City,
	Twist_Toppings,
    Famous_Frozen_Yogurt,
	The_Art_of_Muffin,
	Quick_Snack,
	The_Berry_Boutique,
	Fry_Guy,
	Lovely_Cakes,
	Captain_Hats,
	Classy_Boutique,
	Sweetie_Bites,
	Buttons_and_Bows,
	Anytime_Rolls,
	Dream_Pies,
	Snack_Attack,
	Yummy_Dairy,
	The_Apple_Blender

}
