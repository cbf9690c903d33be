/*
 * Wraps rows of the SQLite tickets table as Ticket objects. All rows are loaded at once, on the
 * first call to GetAll or Get, and kept in a static dictionary keyed by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ticket
{
    public const string PREFIX = "ticket_";
    public int id;
    public string storeId;
    public string name;
    public string description;
    string _iconString;

    public Ticket(Dictionary<string, object> data)
    {
        id = (int)data["id"];
        // Store IDs are PREFIX plus id, so id 3 gives "ticket_3".
        storeId = PREFIX + id;
        name = (string)data["name"];
        description = (string)data["description"];
        _iconString = (string)data["icon"];
    }

    public string iconString
    {
        get { return _iconString; }
    }
    public Sprite icon
    {
        get { return ResourceManager.Load<Sprite>(_iconString); }
    }

    static Dictionary<int, Ticket> _tickets;
    static Dictionary<int, Ticket> tickets
    {
        get
        {
            if (_tickets == null)
            {
                List<Dictionary<string, object>> rows = (List<Dictionary<string, object>>)SQLite.ExecuteQuery("SELECT * FROM tickets");
                _tickets = new Dictionary<int, Ticket>();
                foreach(Dictionary<string, object> data in rows)
                {
                    Ticket t = new Ticket(data);
                    // Add throws if the table holds a repeated id.
                    _tickets.Add(t.id, t);
                }
            }
            return _tickets;
        }
    }

    public static Dictionary<int,Ticket> GetAll()
    {
        return tickets;
    }

    public static Ticket Get(int id)
    {
        Ticket t;
        tickets.TryGetValue(id, out t);
        // Returns null for an unknown id, since TryGetValue sets t to its default.
        return t;
    }
}
