/*
 * A plain data holder with folder name, file name, order and level. It is filled by the
 * four-argument constructor or through its setters, and StoreWebservice passes it to the download
 * service.
 */
namespace Myapp
{
    public class Message
    {
        public Message() { }

        public Message(string Foldername, string Filename, int Order, int Level)
        {
            foldername = Foldername;
            filename = Filename;
            order = Order;
            level = Level;
        }

        public string foldername { get; set; }
        public string filename { get; set; }
        public int order { get; set; }
        public int level { get; set; }
    }
}
