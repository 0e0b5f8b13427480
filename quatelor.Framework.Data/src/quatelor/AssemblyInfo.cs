using System.Reflection;
using quatelor;

[assembly: AssemblyTitle(ProductAssemblyInfo.Title)]
[assembly: AssemblyProduct(ProductAssemblyInfo.Product)]
[assembly: AssemblyVersion(ProductAssemblyInfo.Version)]
[assembly: AssemblyFileVersion(ProductAssemblyInfo.FileVersion)]
[assembly: AssemblyInformationalVersion(ProductAssemblyInfo.Version)]
[assembly: AssemblyCompany(CompanyAssemblyInfo.Name)]
[assembly: AssemblyCopyright(CompanyAssemblyInfo.Copyright)]
