// Files that handle the robot's files name this namespace; OCRModules uses none of its classes.
namespace FilesMethods
{
}
