// Stand-in for the Unity engine's Android bridge and the device's billing service behind it.
// The only Java object it knows is UnityPlayer's currentActivity, the billing side, which answers
// as the device would, a frame later, to the GameObject named AndroidManager: InAppInit_U with
// InAppInitResult_J, and InAppBuyItem_U always unpaid (InAppBuyItemResult_J with a failure code).
// Only a test's own call of Billing.AnswerPaid sends a paid result.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("[Billing] " + methodName + " " + string.Join(" ", args));
			if (methodName == "InAppInit_U") Billing.Answer("InAppInitResult_J", "0");
			else if (methodName == "InAppBuyItem_U") Billing.Answer("InAppBuyItemResult_J", Billing.NotPaid.ToString());
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string m_ClassName;
		public AndroidJavaClass(string className) { m_ClassName = className; }
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)new AndroidJavaObject();
			throw new InvalidOperationException("No Java field " + m_ClassName + "." + fieldName);
		}
	}

	public static class Billing
	{
		/// <summary>The answer to every purchase: the store did not take payment.</summary>
		public const int NotPaid = -1000;

		internal static void Answer(string method, string result)
		{
			GameObjectAnswer answer = new GameObject("[Billing answer]").AddComponent<GameObjectAnswer>();
			answer.method = method;
			answer.result = result;
		}

		/// <summary>For tests only: the store reports the item as paid and consumed.</summary>
		public static void AnswerPaid(string sku)
		{
			Answer("InAppConsumeResult_J", "{\"Result\":0,\"OrderId\":\"test-order\",\"Sku\":\"" + sku + "\",\"purchaseData\":\"\",\"signature\":\"\"}");
		}

		/// <summary>Sends its message to AndroidManager in the frame after it was made.</summary>
		internal class GameObjectAnswer : MonoBehaviour
		{
			public string method, result;
			void Update()
			{
				GameObject target = GameObject.Find("AndroidManager");
				if (target != null) target.SendMessage(method, result);
				Destroy(gameObject);
			}
		}
	}
}
