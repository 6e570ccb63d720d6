/*
 * Checks the support code as the scenes reach it: the achievement popup, the encrypted payment
 * data and the title banner. Start registers the player's scenes, points saves at a new file and
 * resets the engine, in that order, so each test sees an empty save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalletix.Data;
using Zalletix.PopupWindow;

namespace Shephy.Tests {
	// The project's support code (issue 4) as the game reaches it through the player's scenes.
	public class SupportTests {
		static void Start() {
			Player.Scenes.RegisterAll();
			TestSetup.FreshSave();
			Engine.Reset();
		}

		[Fact]
		public void FirstUnlockShowsThePopupOnce() {
			Start();
			Engine.LoadScene("Title");
			Engine.Frame();
			var popup = UnityEngine.Object.FindObjectOfType<Popup_Achievement>();
			Assert.True(popup.IsShowWindow());
			Assert.True(AchievementData.IsUnlockAchievement(AchievementData.ACHIEVEMENT_HELLO));
			// RunUntilIdle lets the popup finish and hide. A second Title visit shows none, since
			// the achievement is already unlocked.
			Engine.RunUntilIdle();
			Assert.False(popup.gameObject.activeSelf);
			Engine.LoadScene("Title");
			Engine.Frame();
			Assert.Null(UnityEngine.Object.FindObjectOfType<Popup_Achievement>());
		}

		[Fact]
		public void PaymentDataRoundTripsEncrypted() {
			Engine.Reset();
			PaymentData.setDic(new Dictionary<string, object>());
			PaymentData.Init();
			// The stored string must not contain the key name in plain text, yet getDic reads both
			// flags back as 0.
			Assert.DoesNotContain(PaymentData.IS_PAY, PlayerPrefs.GetString("PaymentData"));
			var dic = PaymentData.getDic();
			Assert.Equal(0L, (long)dic[PaymentData.IS_PAY]);
			Assert.Equal(0L, (long)dic[PaymentData.IS_PAY_POSTLOVES]);
		}

		[Fact]
		public void TitleShowsTheBannerFromTheLocalServerOnly() {
			Start();
			Environment.SetEnvironmentVariable("SHEPHY_WEB_URL", null);
			TestSetup.Load("Title");
			// With no server address set, no banner object is created at all.
			Assert.Null(GameObject.Find("Button_banner"));
			Environment.SetEnvironmentVariable("SHEPHY_WEB_URL", BannerServer.Start());
			try {
				TestSetup.Load("Title");
				Assert.NotNull(GameObject.Find("Button_banner").GetComponent<Image>().sprite);
			} finally {
				// Cleared in finally so later tests start without a banner server.
				Environment.SetEnvironmentVariable("SHEPHY_WEB_URL", null);
			}
		}
	}
}
