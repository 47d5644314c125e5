// UrlWindow.cs imports this namespace; nothing in it is used, so it only has to exist.
namespace GARLENOR.GameData
{
}
