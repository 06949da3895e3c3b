// The services behind the Terminal: promotion, sign-in, coins and usage analytics.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>A promotion server on this machine that answers the offer list and the picture.</summary>
    static HttpListener Serve(out string baseUrl)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(baseUrl);
        listener.Start();
        // The single offer points its landscape picture at this server's l.png, so the picture
        // download also comes back here. Of the store fields, only the GooglePlay pair is filled,
        // and OpenStore is later expected to open that URL.
        string offers = "[{\"bundleID\":\"com.example.other\",\"img_Url_L\":\"" + baseUrl + "l.png\",\"img_Url_P\":\"\",\"GooglePlay_Url\":\"https://play.example/other\",\"GooglePlay_Mrk\":\"market://other\",\"Amazon_Url\":\"\",\"Amazon_Mrk\":\"\",\"iTunes_Url\":\"\",\"iTunes_Mrk\":\"\",\"WindowsStore_Url\":\"\",\"WindowsStore_Mrk\":\"\",\"Tier\":2}]";
        // The picture body is a fixed 24-byte array, zero apart from the bytes set below. The same
        // array is returned for every path ending in .png.
        byte[] png = new byte[24];
        Encoding.ASCII.GetBytes("\x89PNG").CopyTo(png, 0);
        png[19] = 64;
        png[23] = 32;
        // The accept loop runs on a pool thread while the listener is listening. When the test's
        // using block disposes the listener, the pending GetContextAsync fails, and the catch
        // returns instead of faulting the task.
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); } catch { return; }
                // The whole request body is read as a form string. Only the exact form
                // request=send&data= gets the offer list; any other request that is not for a
                // picture gets an empty JSON array.
                string form = new StreamReader(c.Request.InputStream).ReadToEnd();
                byte[] body = c.Request.Url.AbsolutePath.EndsWith(".png") ? png : Encoding.UTF8.GetBytes(form == "request=send&data=" ? offers : "[]");
                c.Response.OutputStream.Write(body);
                c.Response.Close();
            }
        });
        return listener;
    }

    [Fact]
    public void PromotionShowsTheOfferAndOpensItsStorePage()
    {
        using HttpListener server = Serve(out string baseUrl);
        Host.Redirect("promo.example", baseUrl);
        // This handler runs on every scene load after this point, so each load of the Terminal
        // scene builds its content.
        SceneManager.sceneLoaded += (scene, mode) => TerminalScene.Build();
        SceneManager.LoadScene("Terminal");
        SelfAdsManager ads = SelfAdsManager.instance;
        GameObject news = GameObject.Find("SelfAds").transform.Find("Main/Button_NEWS").gameObject;
        ads.ShowIfNeeded(true);
        // The offer and its picture arrive asynchronously. The loop pumps at most 500 frames with
        // a 10 ms sleep after each, so it waits roughly five seconds plus frame time for the news
        // button to turn on.
        for (int i = 0; i < 500 && !news.activeSelf; i++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(10);
        }
        Assert.True(news.activeSelf);
        // The advert sprite must come from the served picture, whose texture is expected to be 64
        // wide.
        Assert.Equal(64, ads.transform.Find("AdsPanel/AdsImage").GetComponent<UnityEngine.UI.Image>().sprite.texture.width);
        ads.OpenStore();
        Assert.Equal("https://play.example/other", Application.lastOpenedURL);
        ads.ShowIfNeeded(false);
        Assert.False(news.activeSelf);
    }

    [Fact]
    public void SignInReportsScoresAndAchievements()
    {
        GameObject services = Obj("GameServices", null, typeof(SocialWrapper), typeof(GameServiceButton));
        // The Image children are created before activation, because the Active and Deactive
        // children are looked up by name after the first frame.
        foreach (string child in new[] { "ButtonImage", "Active", "Deactive" }) Obj(child, services.transform, typeof(UnityEngine.UI.Image));
        services.SetActive(true);
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("SocialAuthenticated"));
        Assert.True(services.transform.Find("Active").gameObject.activeSelf);
        Assert.False(services.transform.Find("Deactive").gameObject.activeSelf);
        // Two scores go to the same board. The assertion expects 1200 to remain, so the later and
        // lower 900 does not replace it.
        SocialWrapper.ReportLeaderboardScore("board", 1200);
        SocialWrapper.ReportLeaderboardScore("board", 900);
        SocialWrapper.UnlockAchievement("first");
        services.GetComponent<GameServiceButton>().ShowAchievementsUI();
        Assert.Equal(1200, Social.scores["board"]);
        Assert.Equal(100.0, Social.achievements["first"]);
        Assert.Equal("Achievements", Social.shownUI);
    }

    [Fact]
    public void DeclinedSignInIsNotRetriedAtStart()
    {
        // A stored 2 marks sign-in as declined. With it, activating the object leaves the player
        // signed out.
        PlayerPrefs.SetInt("SocialAuthenticated", 2);
        Obj("GameServices", null, typeof(SocialWrapper)).SetActive(true);
        Assert.False(SocialWrapper.Authenticated);
        Assert.Equal("", SocialWrapper.GetPlayerID());
        // An explicit Authenticate call still signs in, so the stored 2 only blocks the automatic
        // attempt at start.
        SocialWrapper.Authenticate();
        Assert.True(SocialWrapper.Authenticated);
    }

    [Fact]
    public void CoinsAreSavedAtOnceCountUpAndAreLogged()
    {
        // The logger prefab has to exist before coins change, because the Add and Sub calls below
        // are expected to write analytics records.
        UnityEngine.Object.Instantiate(Resources.Load("ASWLogger"));
        Assert.Equal(2000, CoinsManager.Coins);
        // Add stores the new balance of 2000 + 300 = 2300 in prefs at once. VisualizedCoins
        // instead counts up: after 0.2 s it lies strictly between the old and new values, and
        // after 3 s more it has reached 2300.
        CoinsManager.Add(300, AirSafetyWorldLogger.CoinSource.DoorNinja);
        Assert.Equal(2300, PlayerPrefs.GetInt("Coins"));
        Host.Run(0.2f);
        Assert.InRange(CoinsManager.VisualizedCoins, 2001, 2299);
        Host.Run(3f);
        Assert.Equal(2300, CoinsManager.VisualizedCoins);
        Assert.Equal(300, CoinsManager.GetCoinsAnim());
        // Trace: 2300 − 500 = 1800, then + 100 = 1900. The Add arrives 0.2 s into the count-down,
        // and the display still settles on 1900.
        CoinsManager.Sub(500, AirSafetyWorldLogger.AcquirableItemType.Aircraft, "A320");
        Host.Run(0.2f);
        CoinsManager.Add(100, AirSafetyWorldLogger.CoinSource.MyFleetSale);
        Host.Run(3f);
        Assert.Equal(1900, CoinsManager.VisualizedCoins);
        // Zero amounts leave the balance unchanged. The zero Add from SafetyCoach is still logged,
        // but the zero Sub for the livery named Free writes no record.
        CoinsManager.Sub(0, AirSafetyWorldLogger.AcquirableItemType.Livery, "Free");
        CoinsManager.Add(0, AirSafetyWorldLogger.CoinSource.SafetyCoach);
        Assert.Equal(1900, CoinsManager.Coins);
        string log = Analytics();
        Assert.Contains("\"Source\":\"DoorNinja\",\"Amount\":300", log);
        Assert.Contains("\"Source\":\"SafetyCoach\",\"Amount\":0", log);
        Assert.Contains("\"ItemName\":\"A320\",\"CoinsSpent\":500", log);
        Assert.DoesNotContain("Free", log);
    }

    [Fact]
    public void SessionUsageIsSavedLoggedAndLaterAsksForARating()
    {
        PlayerPrefs.SetInt("SelectedTime", 0);
        // Usage starts 5 s short of 30 minutes, at 1795 s. The session then runs 4 s, pauses for
        // 10 s and runs 2 s more. Only the 6 running seconds count, which brings the total to 1801
        // and MiniGamesUsage to 6.
        PlayerPrefs.SetFloat("TotalAppUsage", 30 * 60 - 5);
        var logger = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("ASWLogger"))).GetComponent<AirSafetyWorldLogger>();
        logger.StartDoorNinjaSession(false);
        Host.Run(4f);
        logger.PauseSession();
        Host.Run(10f);
        logger.ResumeSession();
        Host.Run(2f);
        logger.StopDoorNinjaSession(3, "", 1500, false, false, true, true);
        Assert.Equal(30 * 60 + 1, PlayerPrefs.GetFloat("TotalAppUsage"), 0);
        Assert.Equal(6f, PlayerPrefs.GetFloat("MiniGamesUsage"), 0);
        string log = Analytics();
        Assert.Contains("\"table\":\"DeviceProfile\"", log);
        Assert.Contains("\"table\":\"DoorNinjaSession\"", log);
        // Once usage has crossed 1800 s with SelectedTime 0, loading the Terminal is expected to
        // open the rating request.
        SceneManager.sceneLoaded += (scene, mode) => TerminalScene.Build();
        SceneManager.LoadScene("Terminal");
        Host.Run(1f);
        Assert.Equal("RateUs", TerminalScene.OpenMenu());
    }
}
