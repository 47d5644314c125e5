// Halloween_DataSet.cs and Robin_DataSet.cs import this namespace; nothing in it is used, so it only has to exist.
namespace Ticket_BASE
{
}
