// Stand-in for the outside library JallaVex: three files of the program name it with
// `using JallaVex;` and use none of its members, so an empty namespace is all they need.
namespace JallaVex
{
}
