/// <summary>
/// A delegate type for callbacks that take no arguments and return a string.
/// </summary>
public delegate string UpdateSellerPackage();
