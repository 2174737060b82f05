using System.Text.Json;

namespace Tirescan.Core
{
}
