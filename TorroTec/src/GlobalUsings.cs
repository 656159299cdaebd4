global using ralroNor;
global using Employee = ralroNor.ClassObj.Employee;
global using Company = ralroNor.ClassObj.Company;
