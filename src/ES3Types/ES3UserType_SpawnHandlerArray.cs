/*
 * ES3 serializer for SpawnHandler arrays; it takes the element serializer's Instance at
 * construction, so that must exist first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace ES3Types
{
	public class ES3UserType_SpawnHandlerArray : ES3ArrayType
	{
        public static ES3Type Instance = null;
        public ES3UserType_SpawnHandlerArray() : base(typeof(SpawnHandler[]), ES3UserType_SpawnHandler.Instance)
		{
            Instance = this;
		}
	}
}
