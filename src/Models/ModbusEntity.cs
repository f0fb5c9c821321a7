/*
 * Declares an empty model type with no members.
 */
namespace MIMETIA.SerialTool.Models
{
    public class ModbusEntity
    {
    }
}
