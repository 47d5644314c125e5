// OceanTreasure/ShowAwardHits.cs, ShowAwardMega.cs and ShowAwardSmall.cs import this namespace; nothing in it is used, so it only has to exist.
namespace App.DataCenter
{
}
