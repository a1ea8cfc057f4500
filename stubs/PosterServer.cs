// Stand-in for the poster server that PlanePoster asks through WWW: a table, url to bytes, that the
// host fills. A url not in it is answered "404 Not Found".
using System.Collections.Generic;

public static class PosterServer
{
	public static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
}
