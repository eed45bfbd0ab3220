/*
 * ES3 serializer for VladThird arrays, built on the VladThird element serializer, which must be
 * constructed before this one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace ES3Types
{
	public class ES3UserType_VladThirdArray : ES3ArrayType
	{
        public static ES3Type Instance = null;
        public ES3UserType_VladThirdArray() : base(typeof(VladThird[]), ES3UserType_VladThird.Instance)
		{
            Instance = this;
		}
	}
}
