/*
 * Tags a factory button with its type and decoration type; sorting orders buttons by FACTORY_TYPE
 * value.
 */
using UnityEngine;
using System;

public class FactoryDetailButton : MonoBehaviour ,IComparable<FactoryDetailButton>
{

		public FACTORY_TYPE type;
		public Decorative_type decTyp;
		public int CompareTo (FactoryDetailButton obj)
		{
				return type.CompareTo (obj.type);
		}
}
