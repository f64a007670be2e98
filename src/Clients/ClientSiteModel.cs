/*
 * Describes a client site entry with an id, title, subtitle, URL, a visibility flag and an integer
 * Order.
 */
namespace IdentityApiModel.Clients
{
    public class ClientSiteModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Url { get; set; }
        public bool IsVisible { get; set; }
        public int Order { get; set; }
    }
}
