-- Self-service portal, employee profile and candidate portal (ProfileController, BasicDetailsController,
-- CandidatePortal, OnboardingProcess, CandidateUploadDocument, MyBroadCastMessage): the columns of the profile
-- sections (the fields of their ClassObj classes, EmployeeProfile.SectionFields.cs) and the tables the resignation reads.

ALTER TABLE proll_EmployeeAddress ADD AddressType nvarchar(50);
ALTER TABLE proll_EmployeeAddress ADD Address nvarchar(500);
ALTER TABLE proll_EmployeeAddress ADD City nvarchar(100);
ALTER TABLE proll_EmployeeAddress ADD State nvarchar(100);
ALTER TABLE proll_EmployeeAddress ADD Country nvarchar(100);
ALTER TABLE proll_EmployeeAddress ADD PinCode nvarchar(20);
ALTER TABLE proll_EmployeeContact ADD ContactName nvarchar(200);
ALTER TABLE proll_EmployeeContact ADD Relation nvarchar(100);
ALTER TABLE proll_EmployeeContact ADD MobileNo nvarchar(50);
ALTER TABLE proll_EmployeeContact ADD EmailId nvarchar(200);
ALTER TABLE proll_EmployeeContact ADD IsEmergencyContact bit;
ALTER TABLE proll_EmployeeDependents ADD DependentName nvarchar(200);
ALTER TABLE proll_EmployeeDependents ADD Relation nvarchar(100);
ALTER TABLE proll_EmployeeDependents ADD Gender nvarchar(20);
ALTER TABLE proll_EmployeeDependents ADD DOB datetime;
ALTER TABLE proll_EmployeeMedical ADD BloodGroup nvarchar(20);
ALTER TABLE proll_EmployeeMedical ADD MedicalCondition nvarchar(200);
ALTER TABLE proll_EmployeeMedical ADD Description nvarchar(500);
ALTER TABLE proll_EmployeeMedical ADD DiagnosedOn datetime;
ALTER TABLE proll_EmployeeSkills ADD SkillName nvarchar(200);
ALTER TABLE proll_EmployeeSkills ADD Proficiency nvarchar(100);
ALTER TABLE proll_EmployeeSkills ADD YearsOfExperience decimal(18,2);
ALTER TABLE proll_EmployeeLangugae ADD LanguageName nvarchar(100);
ALTER TABLE proll_EmployeeLangugae ADD CanRead bit;
ALTER TABLE proll_EmployeeLangugae ADD CanWrite bit;
ALTER TABLE proll_EmployeeLangugae ADD CanSpeak bit;
ALTER TABLE proll_EmployeePastExperience ADD CompanyName nvarchar(200);
ALTER TABLE proll_EmployeePastExperience ADD Designation nvarchar(200);
ALTER TABLE proll_EmployeePastExperience ADD FromDate datetime;
ALTER TABLE proll_EmployeePastExperience ADD ToDate datetime;
ALTER TABLE proll_EmployeePastExperience ADD LastCTC decimal(18,2);
ALTER TABLE proll_EmployeePastExperience ADD ReasonForLeaving nvarchar(500);
ALTER TABLE proll_EmployeePastExperience ADD UploadFileName1 nvarchar(250);
ALTER TABLE proll_EmployeeEducation ADD Qualification nvarchar(200);
ALTER TABLE proll_EmployeeEducation ADD Specialization nvarchar(200);
ALTER TABLE proll_EmployeeEducation ADD Institute nvarchar(200);
ALTER TABLE proll_EmployeeEducation ADD University nvarchar(200);
ALTER TABLE proll_EmployeeEducation ADD YearOfPassing int;
ALTER TABLE proll_EmployeeEducation ADD Percentage decimal(18,2);
ALTER TABLE proll_EmployeeEducation ADD UploadFileName1 nvarchar(250);

-- The exit questions of an exit policy, for the employee (IsQuestionForManager 0) or the manager (1).
CREATE TABLE ExitPolicyExitQuestion (
    ExitPolicyExitQuestionId int IDENTITY(1,1) PRIMARY KEY,
    ExitPolicyId int,
    ExitQuestionId int,
    IsQuestionForManager int
);
