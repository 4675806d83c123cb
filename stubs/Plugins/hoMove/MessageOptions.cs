// Stand-in for the Simple Waypoint System's MessageOptions: the messages a hoMove sends when it reaches one waypoint.
using System.Collections.Generic;

public class MessageOptions
{
    public int pos;
    public List<string> message = new List<string>();
}
