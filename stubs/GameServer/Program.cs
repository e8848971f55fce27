// Runs the score-server stand-in until killed: port from args[0] or env PORT, default 5080.
using System;
using System.Threading;

int port = args.Length > 0 ? int.Parse(args[0]) : int.TryParse(Environment.GetEnvironmentVariable("PORT"), out int p) ? p : 5080;
var server = new GameServer.Server();
server.Start(port);
Console.WriteLine(server.BaseUrl);
var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
stop.Wait();
server.Stop();
