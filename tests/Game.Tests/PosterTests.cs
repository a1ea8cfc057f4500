/*
 * Checks the ad poster plane. It fetches a comma-separated id list, loads one id's image into a
 * second texture slot, fades it in through a blend value, opens the store page on a tap, and tries
 * again on a timer when offline or when a file is missing.
 */
using UnityEngine;
using Xunit;

public class PosterTests
{
	const string Server = "http://appname.android.poster.example/android/ad/appposter/";
	const string Ids = Server + "appposter.pl?user_id=&app_id=gaga";

	static PlanePoster Poster()
	{
		// The renderer starts disabled so the test can see the poster switch it on once an image
		// is shown.
		GameObject plane = GameScene.Make("Poster", typeof(Renderer));
		plane.GetComponent<Renderer>().enabled = false;
		return (PlanePoster)plane.AddComponent(typeof(PlanePoster));
	}

	[Fact]
	public void AnImageIsFetchedFadedInAndATapOpensItsStorePage()
	{
		Host.Reset();
		// The list holds empty entries between commas, and only the two real ids may be shown.
		PosterServer.files[Ids] = System.Text.Encoding.UTF8.GetBytes("com.one,,com.two,");
		PosterServer.files[Server + "com.one.jpg"] = new byte[] { 1 };
		PosterServer.files[Server + "com.two.jpg"] = new byte[] { 2 };
		PlanePoster poster = Poster();
		Host.Run(0.1f);
		Material material = poster.GetComponent<Renderer>().material;
		string shown = material.GetTexture("_Texture2").name.Replace(Server, "").Replace(".jpg", "");
		Assert.Contains(shown, new[] { "com.one", "com.two" });
		Assert.True(poster.GetComponent<Renderer>().enabled);
		Assert.True(material.GetFloat("_Blend") < 0.5f);
		Host.Run(3);
		Assert.True(material.GetFloat("_Blend") > 0.99f);

		poster.SendMessage("OnMouseUp");
		Assert.Equal("market://details?id=" + shown, Application.openedURL);
	}

	[Fact]
	public void ItTriesAgainAfterTheRefreshTimeWhenOfflineOrOnAnError()
	{
		Host.Reset();
		Application.internetReachability = NetworkReachability.NotReachable;
		PlanePoster poster = Poster();
		Host.Run(9);
		// Coming back online does not fetch at once, so half a second later nothing is shown.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.Run(0.5f);
		Assert.Null(poster.GetComponent<Renderer>().material.GetTexture("_Texture2"));

		Host.Run(1);
		// The id list now exists but its image does not, so the tries over the next eleven seconds
		// show nothing.
		PosterServer.files[Ids] = System.Text.Encoding.UTF8.GetBytes("com.one");
		Host.Run(9);
		Assert.Null(poster.GetComponent<Renderer>().material.GetTexture("_Texture2"));
		Host.Run(2);
		Assert.Null(poster.GetComponent<Renderer>().material.GetTexture("_Texture2"));
		PosterServer.files[Server + "com.one.jpg"] = new byte[] { 1 };
		Host.Run(10);
		Assert.Equal(Server + "com.one.jpg", poster.GetComponent<Renderer>().material.GetTexture("_Texture2").name);
	}

	[Fact]
	public void ItTriesAgainAfterARetryThatFoundItStillOffline()
	{
		Host.Reset();
		// A retry that still finds the poster offline must schedule another retry, which finally
		// succeeds once online with both files present.
		Application.internetReachability = NetworkReachability.NotReachable;
		PlanePoster poster = Poster();
		Host.Run(15);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PosterServer.files[Ids] = System.Text.Encoding.UTF8.GetBytes("com.one");
		Host.Run(10);
		Application.internetReachability = NetworkReachability.NotReachable;
		Host.Run(15);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PosterServer.files[Server + "com.one.jpg"] = new byte[] { 1 };
		Host.Run(10);
		Assert.Equal(Server + "com.one.jpg", poster.GetComponent<Renderer>().material.GetTexture("_Texture2").name);
	}
}
