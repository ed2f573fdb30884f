/*
 * Task kinds numbered 0 to 6, from Create_Factory first to DOG_HOUSE last.
 */
using UnityEngine;
public enum TaskType
{
    Create_Factory, Create_Product,Collect_Product, SELL_PRODUCTS,HARVEST_PRODUCTS,Create_DeCoratve,DOG_HOUSE
}
