// Stand-in for the FSUIPC client library (placeholder; filled by the simulator link work).
namespace FSUIPC
{
}
