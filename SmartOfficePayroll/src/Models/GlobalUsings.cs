// The portal's view models are used by most controllers without a using line of their own.
global using SmartOfficePayroll.Models;
