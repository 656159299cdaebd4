-- Self-service portal: candidate onboarding and checklists (EmployeeDAL.CandidateOnboarding.cs), trainings, surveys
-- and broadcast messages (EmployeeDAL.TrainingSurveys.cs, SettingsDAL.BroadcastMessages.cs).

-- Candidates who sign in to the onboarding portal. Password holds CommonFunction.Encrypt(password); TokenID is the
-- sign-in token of the link HR sends. The Is* switches are the onboarding sections HR opened for the candidate,
-- the Is...Completed flags the sections the candidate has finished.
CREATE TABLE Onboarding_Candidate (
    CandidateId int IDENTITY(1,1) PRIMARY KEY,
    Firstname nvarchar(100),
    LastName nvarchar(100),
    EmailID nvarchar(200),
    Mobile nvarchar(50),
    PANCardNumber nvarchar(50),
    UserName nvarchar(100),
    Password nvarchar(200),
    TokenID nvarchar(200),
    CompanyId int,
    DepartmentId int,
    CategoryId int,
    DesignationId int,
    LocationId int,
    TeamId int,
    DOJ datetime,
    WelcomeProfileId int,
    ExpiryDate datetime,
    IsAddress bit DEFAULT 0,
    IsProfessional bit DEFAULT 0,
    IsEducation bit DEFAULT 0,
    IsExperience bit DEFAULT 0,
    IsDTR bit DEFAULT 0,
    IsDTA bit DEFAULT 0,
    IsCandidateEducationCompleted bit DEFAULT 0,
    Is_CandidateExperienceCompleted bit DEFAULT 0,
    IsCandidateDocumentToAcceptCompleted bit DEFAULT 0
);

CREATE TABLE proll_CandidateAddress (
    CandidateAddressId int IDENTITY(1,1) PRIMARY KEY,
    CandidateId int,
    PresentAddress nvarchar(500),
    PresentCity nvarchar(100),
    PresentState nvarchar(100),
    PresentPinCode nvarchar(20),
    PermanentAddress nvarchar(500),
    PermanentCity nvarchar(100),
    PermanentState nvarchar(100),
    PermanentPinCode nvarchar(20)
);

CREATE TABLE proll_CandidateBanking (
    CandidateBankingId int IDENTITY(1,1) PRIMARY KEY,
    CandidateId int,
    BankName nvarchar(200),
    Branch nvarchar(200),
    IFSC nvarchar(50),
    AccountNumber nvarchar(50),
    AccountHolderName nvarchar(200)
);

CREATE TABLE proll_CandidateEducation (
    CandidateEducationId int IDENTITY(1,1) PRIMARY KEY,
    CandidateId int,
    Qualification nvarchar(200),
    Specialization nvarchar(200),
    Institute nvarchar(200),
    University nvarchar(200),
    YearOfPassing int,
    Percentage decimal(18,2),
    UploadFileName1 nvarchar(250)
);

CREATE TABLE proll_CandidateExperience (
    CandidateExperienceId int IDENTITY(1,1) PRIMARY KEY,
    CandidateId int,
    CompanyName nvarchar(200),
    Designation nvarchar(200),
    FromDate datetime,
    ToDate datetime,
    LastCTC decimal(18,2),
    ReasonForLeaving nvarchar(500),
    UploadFileName1 nvarchar(250)
);

-- Documents for the candidate to read and accept: UploadFileName is HR's document, UploadFileName1 the copy the
-- candidate uploaded back as accepted (files in the employee document folder).
CREATE TABLE proll_CandidateDocumentToAccept (
    CandidateDocumentToAcceptId int IDENTITY(1,1) PRIMARY KEY,
    CandidateId int,
    DocumentName nvarchar(200),
    UploadFileName nvarchar(250),
    UploadFileName1 nvarchar(250),
    UploadedOn datetime
);

-- The kinds of document an employee or candidate uploads (per category, 0 = all) and the candidate's uploads; the
-- program's own SQL (EmployeeDAL.SelectedColumnsImport.cs) reads both.
CREATE TABLE UploadDocument (
    UploadDocumentId int IDENTITY(1,1) PRIMARY KEY,
    UploadDocumentName nvarchar(200),
    CategoryId int DEFAULT 0
);

CREATE TABLE CandidateUploadDocument (
    CandidateUploadDocumentId int IDENTITY(1,1) PRIMARY KEY,
    CandidateId int,
    UploadDocumentId int,
    UploadDocumentFile nvarchar(250)
);

CREATE TABLE Onboarding_WelcomeProfile (
    WelcomeProfileId int IDENTITY(1,1) PRIMARY KEY,
    CompanyName nvarchar(200),
    Description nvarchar(4000),
    YoutubeLink nvarchar(500),
    Logo nvarchar(250)
);

-- Onboarding checklists (company and category 0 = for everyone), their activities, and what each employee did.
CREATE TABLE Onboarding_CheckList (
    CheckListId int IDENTITY(1,1) PRIMARY KEY,
    CheckListName nvarchar(200),
    Description nvarchar(1000),
    CompanyId int DEFAULT 0,
    CategoryId int DEFAULT 0
);

CREATE TABLE Onboarding_CheckListActivity (
    CheckListActivityId int IDENTITY(1,1) PRIMARY KEY,
    CheckListId int,
    ActivityName nvarchar(200),
    Description nvarchar(1000),
    IsAttachmentRequired bit DEFAULT 0,
    SequenceNo int DEFAULT 0
);

CREATE TABLE Onboarding_EmployeeCheckListActivity (
    EmployeeCheckListActivityId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    CheckListId int,
    CheckListActivityId int,
    IsCompleted bit DEFAULT 0,
    Remarks nvarchar(1000),
    UploadFileName nvarchar(250),
    CompletedOn datetime
);

-- Trainings, their schedule slots, and the employees nominated for a slot (IsApproved 0 pending, 1 approved,
-- 2 declined). SurveryId on a training is its feedback survey.
CREATE TABLE HRMS_TrainingDetails (
    TrainingId int IDENTITY(1,1) PRIMARY KEY,
    TrainingName nvarchar(200),
    Description nvarchar(1000),
    SurveryId int DEFAULT 0
);

CREATE TABLE HRMS_Training_ScheduleSlot (
    TrainingScheduleSlotId int IDENTITY(1,1) PRIMARY KEY,
    TrainingId int,
    TrainingScheduleSlotName nvarchar(200),
    TrainingStartDate datetime,
    TrainingEndDate datetime
);

CREATE TABLE HRMS_Training_EmployeeTraining (
    EmployeeTrainingId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    TrainingId int,
    TrainingScheduleSlotId int,
    TrainingStartDate datetime,
    TrainingEndDate datetime,
    DOC datetime,
    ManagerRemarks nvarchar(1000),
    EmployeeRemarks nvarchar(1000),
    IsApproved int DEFAULT 0,
    ApprovedOn datetime,
    IsAttended bit DEFAULT 0,
    AttendedOn datetime,
    SurveryScore decimal(18,2)
);

-- Surveys, their questions (QuestionType MultipleChoice, SingleChoice, TextArea or Star; Score is what a full
-- answer earns) and options (IsPassingOption marks a right option), the surveys handed to employees, and answers.
CREATE TABLE HRMS_Survery (
    SurveryId int IDENTITY(1,1) PRIMARY KEY,
    SurveryName nvarchar(200),
    Description nvarchar(1000),
    SurveryTriggerOn nvarchar(50),
    IsScoreBasedSurvery bit DEFAULT 0,
    TotalScore decimal(18,2),
    TotalPassingScore decimal(18,2),
    CanEmployeeViewSurvey bit DEFAULT 1,
    CanManagerViewSurvery bit DEFAULT 1,
    CanManagerViewEmployeeSurveryDetails bit DEFAULT 0,
    CanEmployeeGiveAnswer bit DEFAULT 1,
    CanManagerGiveanswer bit DEFAULT 0
);

CREATE TABLE HRMS_SurveryQuestion (
    QuestionId int IDENTITY(1,1) PRIMARY KEY,
    SurveryId int,
    Question nvarchar(1000),
    QuestionType nvarchar(50),
    Score int DEFAULT 0,
    MaximumStarRating int DEFAULT 5,
    SequenceNo int DEFAULT 0
);

CREATE TABLE HRMS_SurveryQuestionOption (
    QuestionOptionId int IDENTITY(1,1) PRIMARY KEY,
    QuestionId int,
    OptionName nvarchar(500),
    IsPassingOption bit DEFAULT 0,
    SequenceNo int DEFAULT 0
);

CREATE TABLE HRMS_EmployeeMappedSurvery (
    EmployeeMappedSurveryId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    SurveryId int,
    MappedOn datetime,
    SurveryScore decimal(18,2),
    IsConfirm bit DEFAULT 0,
    IsextendedbyMonth bit DEFAULT 0,
    ExtendedMonth int DEFAULT 0,
    LastUpdatedOn datetime,
    LastUpdatedby nvarchar(100)
);

CREATE TABLE HRMS_EmployeeSurveryQuestionAnswer (
    EmployeeSurveryQuestionAnswerId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    SurveryId int,
    QuestionId int,
    EmployeeSelectedOption nvarchar(1000),
    EmployeeEnterRemarks nvarchar(4000),
    StarAchivedScore int DEFAULT 0,
    AchivedScore decimal(18,2),
    ManagerId int DEFAULT 0,
    EachQuestionComments nvarchar(1000),
    INSERT_DATE datetime
);

-- Document templates (the HTML text is the file HRReportTemplate/<DocumentTemplateName>.txt); the program's own SQL
-- (SettingsDAL.AppEnvironment.cs, DocumentTemplateDAL.cs, the mail jobs) reads and writes this table too.
CREATE TABLE HRMS_DocumentTemplate (
    DocumentTemplateId int IDENTITY(1,1) PRIMARY KEY,
    DocumentTemplateName nvarchar(200),
    DocumentTemplateType nvarchar(100),
    DocumentTemplateMailHeader nvarchar(500)
);

-- Broadcast messages (who they are for, the document/template they show, the days they are shown) and one row per
-- employee who receives one, stamped when first read.
CREATE TABLE HRMS_BroadCastMessage (
    BroadcastMessageId int IDENTITY(1,1) PRIMARY KEY,
    CompanyId int DEFAULT 0,
    DepartmentId int DEFAULT 0,
    CategoryId int DEFAULT 0,
    LocationId int DEFAULT 0,
    EmploymentTypeId int DEFAULT 0,
    DesignationId int DEFAULT 0,
    SelectedEmployeeIds nvarchar(4000),
    DocumentTemplateId int,
    TriggerMessageStartDate datetime,
    TriggerMessageEndDate datetime
);

CREATE TABLE HRMS_EmployeeBroadCastMessage (
    EmployeeBroadcastMessageId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    BroadcastMessageId int,
    MessageReadOn datetime
);
