using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;

// The host's part: starts the promo stand-in, builds the main scene and runs the frames asked for.
public static class Program
{
	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		PromoServer promo = PromoServer.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + promo.Port);

		MainScene.Build();
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame(1f / 60f);
			Thread.Sleep(16);
		}
		promo.Stop();
	}
}
