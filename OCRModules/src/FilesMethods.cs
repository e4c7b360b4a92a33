// Files that handle the robot's files name this namespace; 010 uses none of its classes.
namespace FilesMethods
{
}
