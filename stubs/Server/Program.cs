// Stands in for the game maker's servers: the command-line start of ServerStub.
// Usage: Server [--http-port N] [--publisher-port N] [--receipt-port N] [--state <file>] [--gift <uuid> <type> <count>]...
using System;
using System.Collections.Generic;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		int http = 8090, publisher = 8091, receipt = 8092;
		string state = null;
		var gifts = new List<string[]>();
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
			case "--http-port": http = int.Parse(args[++i]); break;
			case "--publisher-port": publisher = int.Parse(args[++i]); break;
			case "--receipt-port": receipt = int.Parse(args[++i]); break;
			case "--state": state = args[++i]; break;
			case "--gift": gifts.Add(new[] { args[++i], args[++i], args[++i] }); break;
			default: Console.Error.WriteLine("unknown option: " + args[i]); return 2;
			}
		}
		ServerStub server = ServerStub.Start(http, publisher, receipt, state);
		foreach (string[] g in gifts)
			server.QueueGift(g[0], ServerStub.GiftType(g[1]), int.Parse(g[2]));
		Console.WriteLine("server stand-in on 127.0.0.1: http {0}, publisher {1}, receipt {2}", http, publisher, receipt);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}
