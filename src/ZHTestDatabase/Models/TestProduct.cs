/*
 * Product row, identified by a serial number, whose Id keys its test runs.
 */
namespace ZHBaseCore.ZHTestDatabase.Models
{
    public class TestProduct
    {
        public int Id { get; set; }
        public string SerialNumber { get; set; }
    }
}
