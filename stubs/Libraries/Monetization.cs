// A stand-in for the billing and rewarded-video ad services PopUp talks to: nothing is paid unless a test says so; every video is watched.
using System;

namespace Monetization {
	public static class Billing {
		static bool paid;

		public static bool Purchase(string productId) {
			return paid;
		}

		// Only a test's own call: makes the next purchases come back paid (or not).
		public static void SetPaidForTest(bool paid) {
			Billing.paid = paid;
		}
	}

	public static class RewardedVideo {
		public static void Show(Action<bool> onFinished) {
			onFinished(true);
		}
	}
}
