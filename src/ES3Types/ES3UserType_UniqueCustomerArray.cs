/*
 * ES3 serializer for UniqueCustomer arrays; each element goes through
 * ES3UserType_UniqueCustomer.Instance, which is read when this constructor runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace ES3Types
{
	public class ES3UserType_UniqueCustomerArray : ES3ArrayType
	{
        public static ES3Type Instance = null;
        public ES3UserType_UniqueCustomerArray() : base(typeof(UniqueCustomer[]), ES3UserType_UniqueCustomer.Instance)
		{
            Instance = this;
		}
	}
}
